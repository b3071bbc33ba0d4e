using UnityEngine;
using System.Collections.Generic;
using anon;
using SpriteTile;

public class Partyclass {
	public List<Playerclass> players = new List<Playerclass>(); //the same six as Gamedata.player_data
	public SkillReferencer skill_ref;
	public SpellReferencer spell_ref;

	public int partygold;
	public List<Itemclass> partyinvitems = new List<Itemclass>();
	public List<Itemclass> partystashitems = new List<Itemclass>();
	public string invorstashshown = "inv"; //which of the two the inventory view shows: "inv" or "stash"

	public List<int> knownskills = new List<int>(); //skill ids the party has come to know
	public List<int> knownspells = new List<int>(); //spell ids the party has come to know
	public Dictionary<int, string> queststatus = new Dictionary<int, string>(); //quest id to "open", "fulfilled" or "rewarded"; absent is "unknown"

	public string what_is_queststatus(int questid) {
		if (queststatus.ContainsKey(questid)) {
			return queststatus[questid];
		}
		return "unknown";
	}

	public bool is_skill_known(int skillid) {
		return knownskills.Contains(skillid);
	}

	public bool is_spell_known(int spellid) {
		return knownspells.Contains(spellid);
	}

	// a skill some player has proficiency in becomes known to the party
	public void check_for_skill_prof_although_unknown(int skillid) {
		if (is_skill_known(skillid)) return;
		if (skillid < 0 || skillid >= skill_ref.skills_data.Count) {
			Debug.LogError("not a valid skill id: " + skillid);
			return;
		}
		for (int i = 0; i < players.Count; i++) {
			if (players[i].what_is_skill_prof(skillid, false) > 0) {
				knownskills.Add(skillid);
				return;
			}
		}
	}

	// a spell some player can cast becomes known to the party
	public void check_for_spell_prof_although_unknown(int spellid) {
		if (is_spell_known(spellid)) return;
		if (spellid < 0 || spellid >= spell_ref.spells_data.Count) {
			Debug.LogError("not a valid spell id: " + spellid);
			return;
		}
		for (int i = 0; i < players.Count; i++) {
			if (players[i].plspells[spellid] > 0) {
				knownspells.Add(spellid);
				return;
			}
		}
	}

	// Rebuilds the player's quick actions from what the player knows: the fight spells at their level, then the cooldown and daily skills at the level their proficiency gives.
	public void check_all_quickactions__for_updates(int pl) {
		if (pl < 0 || pl >= players.Count) {
			Debug.LogError("not a valid player: " + pl);
			return;
		}
		Playerclass p = players[pl];
		p.plquickactions = new List<quickactionclass>();
		for (int i = 1; i < spell_ref.spells_data.Count; i++) {
			if (p.plspells[i] > 0 && spell_ref.spells_data[i].usable_in_fight) {
				p.plquickactions.Add(new quickactionclass("spell", i, p.plspells[i], spell_ref.spells_data[i].displayname));
			}
		}
		for (int i = 1; i < skill_ref.skills_data.Count; i++) {
			string skilltype = skill_ref.skills_data[i].skilltype;
			if ((skilltype.Equals("cooldown") || skilltype.Equals("daily")) && p.what_is_skill_prof(i, false) > 0) {
				int level = skill_ref.max_skilllevel_at_prof(i, p.what_is_skill_prof(i, true));
				p.plquickactions.Add(new quickactionclass(skilltype, i, level, skill_ref.skills_data[i].displayname));
			}
		}
	}

	// ---- the world: where the party is, its time and what it did where (keys are "map@x@y")
	public int currentmap;
	public int posx;
	public int posy;
	public string placename = string.Empty;
	public int totalgametime; //game turns; a day is 280
	public int smalltimecount; //6 make one game turn
	public int last_used_rest_option_id;
	public int wizardeyespellduration;
	public int wizardeyespellstrength;
	public List<int> teleportpointset = new List<int> { -1, -1, -1 }; //the warp mark: map, x, y
	public List<int> mgrposx = new List<int>(); //the monster groups of the current map
	public List<int> mgrposy = new List<int>();
	public List<string> mgrTypename = new List<string>();
	public List<int> mgrspawner = new List<int>(); //the spawner a group came from, -1 none
	public List<string> looted_chests = new List<string>();
	public List<string> unlocked_doors = new List<string>();
	public List<string> revealed_secrets = new List<string>();
	public List<string> looted_rdmfinds = new List<string>();
	public List<string> known_NPCs = new List<string>(); //"map@npcid"
	public Dictionary<string, int> usable_tile_uses = new Dictionary<string, int>(); //the time of the last use
	public Dictionary<string, int> spawnergroupkills = new Dictionary<string, int>(); //"map@spawner"
	public Dictionary<int, int> multientry_lastvisit = new Dictionary<int, int>();
	public List<int> visited_random_maps = new List<int>();
	public List<string> itemstorage = new List<string>(); //items taken from the party: origin:item string
	public int storagecounter;
	public Dictionary<int, HashSet<Int2>> mapknowledge = new Dictionary<int, HashSet<Int2>>(); //the tiles the party has seen, by map
	public Dictionary<int, created_rdm_mapClass> random_dungeons = new Dictionary<int, created_rdm_mapClass>();

	string spot(int mapid, int x, int y) {
		return mapid + "@" + x + "@" + y;
	}

	public bool have_I_looted_a_chest_here(int mapid, int x, int y) { return looted_chests.Contains(spot(mapid, x, y)); }
	public void record_a_chest_being_looted(int mapid, int x, int y) { if (!have_I_looted_a_chest_here(mapid, x, y)) looted_chests.Add(spot(mapid, x, y)); }
	public bool have_I_unlocked_a_door_here(int mapid, int x, int y) { return unlocked_doors.Contains(spot(mapid, x, y)); }
	public void record_a_door_being_unlocked(int mapid, int x, int y) { if (!have_I_unlocked_a_door_here(mapid, x, y)) unlocked_doors.Add(spot(mapid, x, y)); }
	public bool have_I_revealed_a_secret_here(int mapid, int x, int y) { return revealed_secrets.Contains(spot(mapid, x, y)); }
	public void record_a_secret_being_revealed(int mapid, int x, int y) { if (!have_I_revealed_a_secret_here(mapid, x, y)) revealed_secrets.Add(spot(mapid, x, y)); }
	public bool have_I_looted_a_rdmfind_here(int mapid, int x, int y) { return looted_rdmfinds.Contains(spot(mapid, x, y)); }
	public void record_a_rdmfind_being_looted(int mapid, int x, int y) { if (!have_I_looted_a_rdmfind_here(mapid, x, y)) looted_rdmfinds.Add(spot(mapid, x, y)); }
	public bool is_NPC_known(int mapid, int npcid) { return known_NPCs.Contains(mapid + "@" + npcid); }
	public void record_NPC_as_known(int mapid, int npcid) { if (!is_NPC_known(mapid, npcid)) known_NPCs.Add(mapid + "@" + npcid); }

	public bool maptile_known(int mapid, int x, int y) {
		return mapknowledge.ContainsKey(mapid) && mapknowledge[mapid].Contains(new Int2(x, y));
	}

	// -1: never used
	public int when_was_usable_tile_used_before(int mapid, int x, int y) {
		if (usable_tile_uses.ContainsKey(spot(mapid, x, y))) return usable_tile_uses[spot(mapid, x, y)];
		return -1;
	}
	public void record_usable_tile_use(int mapid, int x, int y) { usable_tile_uses[spot(mapid, x, y)] = totalgametime; }

	public int spawnergroupkills_of(int mapid, int spawnerindex) {
		if (spawnergroupkills.ContainsKey(mapid + "@" + spawnerindex)) return spawnergroupkills[mapid + "@" + spawnerindex];
		return 0;
	}
	public void record_spawnergroupkill(int mapid, int spawnerindex) { spawnergroupkills[mapid + "@" + spawnerindex] = spawnergroupkills_of(mapid, spawnerindex) + 1; }
	// for the current map
	public void override_spawnergroupkill(int spawnerindex, int kills) { spawnergroupkills[currentmap + "@" + spawnerindex] = kills; }
	public void record_multientry_leaving_as_last_visit(int mapid) { multientry_lastvisit[mapid] = totalgametime; }

	public bool was_random_map_ever_visited_and_then_flip_to_TRUE(int mapid) {
		if (visited_random_maps.Contains(mapid)) return true;
		visited_random_maps.Add(mapid);
		return false;
	}

	public void register_new_quest_and_timestamp(int questid) {
		queststatus[questid] = "open";
	}
	public void reset_quest_status_to_unknown(int questid) {
		queststatus.Remove(questid);
	}
	public void update_quest_as_fulfilled(int questid, bool only_if_open) {
		if (only_if_open && !what_is_queststatus(questid).Equals("open")) return;
		if (what_is_queststatus(questid).Equals("rewarded")) {
			Debug.LogWarning("quest " + questid + " was rewarded already, it stays so");
			return;
		}
		queststatus[questid] = "fulfilled";
	}
	// The experience goes to every living player; above difficulty 3 it shrinks, below it grows.
	public void update_partyquest_as_rewarded(int questid, int gold, int exp, int difficulty) {
		if (what_is_queststatus(questid).Equals("rewarded")) {
			Debug.LogWarning("quest " + questid + " was rewarded already");
			return;
		}
		queststatus[questid] = "rewarded";
		partygold += gold;
		give_exp_to_living_players(exp * (20 - difficulty) / 17);
	}
	public void give_exp_to_living_players(int exp) {
		for (int i = 0; i < players.Count; i++) {
			if (players[i].plhp <= 0) continue;
			players[i].plexpfornextlevel -= exp;
			while (players[i].plexpfornextlevel <= 0) {
				players[i].pllevelups++;
				players[i].plexpfornextlevel += 1000 * (players[i].pllevel + players[i].pllevelups);
			}
		}
	}

	public void resetalldailyskills() {
		for (int i = 0; i < players.Count; i++) {
			for (int s = 0; s < skill_ref.skills_data.Count && s < players[i].plskilltracker.Count; s++) {
				if (skill_ref.skills_data[s].skilltype.Equals("daily") && players[i].plskills[s] > 0) {
					players[i].plskilltracker[s] = skill_ref.skills_data[s].daily_uses;
				}
			}
		}
	}

	public int how_many_players_are_alive_and_obsessed_dwarves() {
		int count = 0;
		for (int i = 0; i < players.Count; i++) {
			if (players[i].plhp > 0 && players[i].playerfeats.Contains("OBSESSED DWARF")) count++;
		}
		return count;
	}

	// x: the living player best at the skill; y: the party's rating, that player's proficiency plus a tenth of the others'.
	public Int2 partyskill_highestpl_and_aggregate_rating(int skillid) {
		Int2 best = new Int2(-1, 0);
		int others = 0;
		for (int i = 0; i < players.Count; i++) {
			if (players[i].plhp <= 0) continue;
			int prof = players[i].what_is_skill_prof(skillid, true);
			if (best.x == -1 || prof > best.y) {
				if (best.x != -1) others += best.y;
				best = new Int2(i, prof);
			} else {
				others += prof;
			}
		}
		best.y += others / 10;
		return best;
	}

	// The party's best at the skill may learn from using it: the less proficient, the likelier; harder settings teach less.
	public void check_for_skillgain_in_combined_skilluse(int skillid, int difficulty) {
		Int2 best = partyskill_highestpl_and_aggregate_rating(skillid);
		if (best.x == -1) return;
		int prof = players[best.x].what_is_skill_prof(skillid, false);
		if (prof < 100 && Random.Range(0, 100) < Mathf.Max(2, (100 - prof) / 3 - difficulty)) {
			players[best.x].increase_skilllevel(skillid, 1);
			Debug.Log(players[best.x].playername + " gains skill " + skillid + ": " + players[best.x].plskills[skillid]);
		}
	}

	// equipped: the item was worn; invitem: it came from the inventory (else the stash)
	public void store_itemstorage_string_and_increment_storagecounter(string itemstring, bool equipped, bool invitem) {
		string origin = "stash";
		if (equipped) origin = "equipped";
		else if (invitem) origin = "inv";
		itemstorage.Add(origin + ":" + itemstring);
		storagecounter++;
	}
}
