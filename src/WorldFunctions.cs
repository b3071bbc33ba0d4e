using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;

// The world's turn: monster groups come, move and go; the party's time passes; the party and its HP/SP are shown.
public class WorldFunctions : MonoBehaviour {
	public GameObject DM;
	public List<GameObject> HPSPTexts; //one for each player
	public GameObject PowerNodeText;
	WorldInput world;
	MonsterReferencer mon_ref;
	Partyclass party;
	List<Playerclass> players;
	Int2 party_drawn_at;
	int last_regen_time = -1;
	const int despawn_distance = 20;

	public void initiate_my_stuff() {
		world = GetComponent<WorldInput>();
		mon_ref = DM.GetComponent<MonsterReferencer>();
		party = DM.GetComponent<Gamedata>().party_data;
		players = DM.GetComponent<Gamedata>().player_data;
	}

	public void draw_party() {
		Tile.DeleteTile(party_drawn_at, 8);
		party_drawn_at = new Int2(party.posx, party.posy);
		Tile.SetTile(party_drawn_at, 8, 11, 0);
		world.PlaceText.GetComponent<Text>().text = party.placename + " " + party.posx + "," + party.posy;
	}

	public void update_hpspdisplay() {
		for (int i = 0; i < players.Count && i < HPSPTexts.Count; i++) {
			Playerclass p = players[i];
			if (p.plhp > 0) {
				HPSPTexts[i].GetComponent<Text>().text = p.playername + " HP " + p.plhp + "/" + p.plhpmax + " SP " + p.plsp + "/" + p.plspmax;
			} else {
				HPSPTexts[i].GetComponent<Text>().text = p.playername + " DEAD";
			}
		}
	}

	// Each game turn the living heal a little, and regain mana where the map allows it or they can overcome its block.
	public void party_timepasses() {
		if (last_regen_time == -1 || party.totalgametime < last_regen_time) last_regen_time = party.totalgametime;
		while (last_regen_time < party.totalgametime) {
			last_regen_time++;
			for (int i = 0; i < players.Count; i++) {
				Playerclass p = players[i];
				if (p.plhp <= 0) continue;
				p.plhp = Mathf.Min(p.plhpmax, p.plhp + 1 + p.plhpmax / 25);
				if (world.themap.map_allows_for_sp_regen || p.can_this_player_overcome_manarecoveryblock()) {
					p.plsp = Mathf.Min(p.plspmax, p.plsp + 1 + p.plspmax / 25);
				}
			}
		}
		update_hpspdisplay();
	}

	// A group that sees the party comes for it (at its movement chance in 1000); else it wanders at its wander chance.
	public void monstermoves() {
		for (int i = 0; i < party.mgrposx.Count; i++) {
			mgroupclass group = mon_ref.monstergroups[mon_ref.give_monstergrouptype_index(party.mgrTypename[i])];
			Int2 at = new Int2(party.mgrposx[i], party.mgrposy[i]);
			int distance = Mathf.Max(Mathf.Abs(party.posx - at.x), Mathf.Abs(party.posy - at.y));
			bool hunting = distance <= group.sightrange && world.LOS_script.is_this_tile_visible(at);
			if (hunting && Random.Range(0, 1000) < group.flying) {
				Int2 best = at;
				int best_distance = distance;
				for (int dx = -1; dx < 2; dx++) {
					for (int dy = -1; dy < 2; dy++) {
						Int2 next = new Int2(at.x + dx, at.y + dy);
						int d = Mathf.Max(Mathf.Abs(party.posx - next.x), Mathf.Abs(party.posy - next.y));
						if (d < best_distance && d > 0 && can_go(next)) {
							best = next;
							best_distance = d;
						}
					}
				}
				if (best != at) world.move_monstergroup(i, best);
			} else if (!hunting && group.flying > 0 && Random.Range(0, 1000) < group.wander_chance) {
				Int2 next = new Int2(at.x + Random.Range(-1, 2), at.y + Random.Range(-1, 2));
				if (next != at && can_go(next)) world.move_monstergroup(i, next);
			}
		}
	}

	bool can_go(Int2 pos) {
		return world.is_walkable(pos) && world.monstergroup_at(pos) == -1 && !(pos.x == party.posx && pos.y == party.posy);
	}

	// Groups far from the party leave the map; their spawner may send new ones.
	public void despawnmonsters() {
		for (int i = party.mgrposx.Count - 1; i > -1; i--) {
			if (Mathf.Max(Mathf.Abs(party.posx - party.mgrposx[i]), Mathf.Abs(party.posy - party.mgrposy[i])) > despawn_distance) {
				world.undraw_monstergroup(i);
				forget_mgroup(i);
			}
		}
	}

	// A group taken into a fight: it counts as killed for its spawner.
	public void remove_mgroup(int index) {
		if (index < 0 || index >= party.mgrposx.Count) {
			Debug.LogError("no monster group #" + index + " to remove");
			return;
		}
		if (party.mgrspawner[index] > -1) party.record_spawnergroupkill(party.currentmap, party.mgrspawner[index]);
		forget_mgroup(index);
	}

	void forget_mgroup(int index) {
		party.mgrposx.RemoveAt(index);
		party.mgrposy.RemoveAt(index);
		party.mgrTypename.RemoveAt(index);
		party.mgrspawner.RemoveAt(index);
	}

	public void prepare_powernode_view() {
		string powers = "THE NODE HUMS. KRATOS' HEART ANSWERS WITH WHAT YOU WERE TAUGHT:";
		if (world.power_A) powers += "\nA: SET A MARK AND RETURN TO IT";
		if (world.power_B) powers += "\nB: RETURN TO SHELTER OR CASTLE";
		if (world.power_C) powers += "\nC: TRAVEL TO INVOKED MONUMENTS";
		if (!world.power_A && !world.power_B && !world.power_C) powers += "\nNOTHING YET.";
		PowerNodeText.GetComponent<Text>().text = powers;
	}
}
