/*
 * Holds the fight's unit lists and draws the field on tile layers 8 to markerlayer, answering the
 * fight scene's questions about positions, sight lines, nearest foes, flanking and turn timing.
 * initiate_my_stuff must be called before add_player, add_monster, movetime or the skill records,
 * which reach the sibling FightSceneManagement and FightspellCalculator through the fields it
 * sets. build_arena empties every list and repaints the field, and units are then added. Players
 * are numbered 0-5 and allies 6 onward in unit_of, nearest_foe and is_monster_flanked. Fallen
 * units stay in their lists marked "dead", so indices never shift; allies also leave
 * active_allies_and_their_ID.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

// The fight's field and its figures: who stands where, distances, line of sight, time costs and skill use records.
public class FightCalculator : MonoBehaviour {
	public const int arena_width = 12; //the field runs from 1,1 to arena_width,arena_height
	public const int arena_height = 8;
	/// <summary>
	/// build_arena clears layers 8 to markerlayer, and clear_visuals_at clears layer 8 along with
	/// the unit, condition and hp bar layers.
	/// </summary>
	public const int floorlayer = 9;
	public const int obstaclelayer = 10;
	public const int unitlayer = 11;
	public const int conditionlayer = 12;
	public const int hpbarlayer = 13;
	public const int markerlayer = 14;
	public const int cooldown_turns = 3; //own turns a cooldown skill recharges

	public FightspellCalculator fscalculator;
	/// <summary>
	/// The index is the player number, shared with fsm.players and PlayerTargetBtns; a dead player
	/// keeps its entry so these stay aligned.
	/// </summary>
	public List<fightunitClass> fight_playerdata = new List<fightunitClass>();
	public List<fightunitClass> all_monsters = new List<fightunitClass>();
	public List<fightunitClass> all_allies = new List<fightunitClass>(); //every ally of the fight; active_allies_and_their_ID names those still standing
	/// <summary>
	/// These are indices into all_allies. remove_an_ally drops an index here but never removes the
	/// unit from all_allies, so stored ids stay valid.
	/// </summary>
	public List<int> active_allies_and_their_ID = new List<int>();
	public List<fightspellClass> active_fightspells = new List<fightspellClass>();
	FightSceneManagement fsm;

	/// <summary>
	/// Both components are looked up on this GameObject.
	/// </summary>
	public void initiate_my_stuff() {
		fsm = GetComponent<FightSceneManagement>();
		fscalculator = GetComponent<FightspellCalculator>();
	}

	// An empty field: the floor, the feature tile around it, the location tile above it and the obstacles the map's chances give (percent per obstacle kind).
	public void build_arena(List<int> obstacle_chances, Int2 floor_tile, Int2 feature_tile, Int2 location_tile) {
		// A new fight starts with no units and no active fight spells from the last one.
		fight_playerdata.Clear();
		all_monsters.Clear();
		all_allies.Clear();
		active_allies_and_their_ID.Clear();
		active_fightspells.Clear();
		// Covers the field plus a one-tile ring around it. With a 12 by 8 field that is x 0-13 and
		// y 0-9, the ring being x 0 and 13 and y 0 and 9. Every tile loses all fight layers first.
		for (int x = 0; x <= arena_width + 1; x++) {
			for (int y = 0; y <= arena_height + 1; y++) {
				Int2 pos = new Int2(x, y);
				for (int layer = 8; layer <= markerlayer; layer++) {
					Tile.DeleteTile(pos, layer);
				}
				bool inside = x > 0 && y > 0 && x <= arena_width && y <= arena_height;
				// A negative x in a tile pair means none, leaving those tiles empty.
				if (inside && floor_tile.x >= 0) {
					Tile.SetTile(pos, floorlayer, floor_tile.x, floor_tile.y);
				} else if (!inside && feature_tile.x >= 0) {
					Tile.SetTile(pos, obstaclelayer, feature_tile.x, feature_tile.y);
				}
			}
		}
		if (location_tile.x >= 0) {
			// Sits in the middle of the top ring row, at 6,9, on the floor layer beneath the
			// ring's feature tile.
			Tile.SetTile(new Int2(arena_width / 2, arena_height + 1), floorlayer, location_tile.x, location_tile.y);
		}
		// Each obstacle kind k rolls its percent chance. On success it places one or two obstacles
		// (Random.Range with ints excludes its upper bound), each drawn as set 13, tile k, at x
		// 5-8 and y 1-8. A tile that is blocked or taken is skipped, not rolled again.
		for (int k = 0; k < obstacle_chances.Count; k++) {
			if (Random.Range(0, 100) < obstacle_chances[k]) {
				for (int n = Random.Range(1, 3); n > 0; n--) {
					int x = Random.Range(5, arena_width - 3);
					int y = Random.Range(1, arena_height + 1);
					if (is_tile_free(x, y)) {
						Tile.SetTile(new Int2(x, y), obstaclelayer, 13, k);
					}
				}
			}
		}
	}

	/// <summary>
	/// A player with under 1 HP enters marked dead but still takes its slot, so the list index
	/// matches the player number.
	/// </summary>
	public void add_player(int pl, int x, int y) {
		fightunitClass fd = new fightunitClass();
		fd.posx = x;
		fd.posy = y;
		if (fsm.players[pl].plhp < 1) {
			fd.status = "dead";
		}
		fight_playerdata.Add(fd);
		// The random start between 0 and one move's time staggers who acts first.
		fd.playertimer = Random.Range(0, movetime(pl));
		for (int s = 0; s < fsm.skill_ref.skills_data.Count; s++) {
			if (fsm.skill_ref.skills_data[s].skilltype.Equals("cooldown")) {
				// Passes each cooldown skill's tracker the negative of its current value.
				fsm.players[pl].add_to_tracker(s, -fsm.players[pl].what_is_tracker(s));
			}
		}
	}

	fightunitClass new_unit(monsterclass mc, int x, int y) {
		fightunitClass u = new fightunitClass();
		u.mc = mc;
		u.posx = x;
		u.posy = y;
		// The +1 makes the maximum reachable, since int Random.Range excludes it; hp_min 10 and
		// hp_max 12 give 10, 11 or 12.
		u.hpmax = Random.Range(mc.hp_min, mc.hp_max + 1);
		u.hp = u.hpmax;
		u.sp = Random.Range(mc.sp_min, mc.sp_max + 1);
		for (int a = 0; a < mc.actions.Count; a++) {
			u.recharges.Add(Random.Range(mc.actions[a].recharge_start_at_fightcommence_min, mc.actions[a].recharge_start_at_fightcommence_max + 1));
		}
		// A speed below 1 counts as 1, which avoids division by zero.
		u.playertimer = Random.Range(0, 10000 / Mathf.Max(1, mc.speed));
		return u;
	}

	// A monster of the type on the first free tile of the monsters' side.
	public void add_monster(int montype) {
		for (int x = arena_width - 2; x > arena_width / 2; x--) {
			for (int y = 1; y <= arena_height; y++) {
				if (is_tile_free(x, y)) {
					all_monsters.Add(new_unit(fsm.mon_ref.monstertypes[montype], x, y));
					draw_monster_using_ALLMONID(all_monsters.Count - 1);
					return;
				}
			}
		}
		Debug.LogWarning("no room on the fight field for monster type " + montype);
	}

	public int add_ally(monsterclass mc, int x, int y) {
		fightunitClass u = new_unit(mc, x, y);
		// An ally starts a full move's time later instead of at a random offset.
		u.playertimer = 10000 / Mathf.Max(1, mc.speed);
		all_allies.Add(u);
		active_allies_and_their_ID.Add(all_allies.Count - 1);
		draw_ally_using_ALLALLYID(all_allies.Count - 1);
		update_allyconditions(all_allies.Count - 1);
		// The index into all_allies; unit_of reaches this ally as 6 plus the index.
		return all_allies.Count - 1;
	}

	public void remove_an_ally(int aid) {
		all_allies[aid].status = "dead";
		active_allies_and_their_ID.Remove(aid);
		clear_allyvisuals(aid);
	}

	public void remove_a_monster(int mid) {
		// The monster stays in all_monsters, so monster ids held elsewhere stay valid.
		all_monsters[mid].status = "dead";
		clear_monstervisuals(mid);
	}

	public int monsters_standing() {
		int n = 0;
		for (int m = 0; m < all_monsters.Count; m++) {
			if (all_monsters[m].status.Equals("alive")) {
				n++;
			}
		}
		return n;
	}

	// a player 0-5 or an ally 6+
	public fightunitClass unit_of(int pl) {
		if (pl < 6) {
			return fight_playerdata[pl];
		}
		return all_allies[pl - 6];
	}

	/// <summary>
	/// Dead players and monsters do not block a tile; allies count only while listed in
	/// active_allies_and_their_ID.
	/// </summary>
	bool someone_stands_at(int x, int y) {
		for (int i = 0; i < fight_playerdata.Count; i++) {
			if (fight_playerdata[i].status.Equals("alive") && fight_playerdata[i].posx == x && fight_playerdata[i].posy == y) return true;
		}
		for (int i = 0; i < all_monsters.Count; i++) {
			if (all_monsters[i].status.Equals("alive") && all_monsters[i].posx == x && all_monsters[i].posy == y) return true;
		}
		for (int i = 0; i < active_allies_and_their_ID.Count; i++) {
			if (all_allies[active_allies_and_their_ID[i]].posx == x && all_allies[active_allies_and_their_ID[i]].posy == y) return true;
		}
		return false;
	}

	public bool is_tile_free(int x, int y) {
		// True only inside 1-12 by 1-8, with no obstacle tile (-1 means empty) and no standing
		// unit there.
		return x > 0 && y > 0 && x <= arena_width && y <= arena_height && Tile.GetTile(new Int2(x, y), obstaclelayer).tile == -1 && !someone_stands_at(x, y);
	}

	// 0 for a clear line; each unit on the way gives 25 cover where units count; an obstacle blocks (99).
	public int calc_lineofsightfactor(int x1, int y1, int x2, int y2, bool units_give_cover) {
		// Samples each rounded point strictly between the two ends. From 1,1 to 5,3 that is four
		// steps, checking 2,2 then 3,2 then 4,3. Neighbouring tiles have no points between them
		// and give 0. Four units in the way give 100, which is capped to 99, the same as blocked.
		int steps = Mathf.Max(Mathf.Abs(x2 - x1), Mathf.Abs(y2 - y1));
		int factor = 0;
		for (int s = 1; s < steps; s++) {
			int x = Mathf.FloorToInt(x1 + (x2 - x1) * (float)s / steps + 0.5f);
			int y = Mathf.FloorToInt(y1 + (y2 - y1) * (float)s / steps + 0.5f);
			if (Tile.GetTile(new Int2(x, y), obstaclelayer).tile != -1) {
				return 99;
			}
			if (units_give_cover && someone_stands_at(x, y)) {
				factor += 25;
			}
		}
		return Mathf.Min(99, factor);
	}

	// The nearest standing foe seen from x,y: a monster id, or a player 0-5 / ally 6+; -1 and distance 99 if none. A taunt draws monsters to the taunter in its reach.
	public int nearest_foe(int x, int y, bool foes_are_monsters, out int dist) {
		int best = -1;
		dist = 99;
		// Foes that are players always count six slots, so fight_playerdata must then hold six
		// entries.
		int count = foes_are_monsters ? all_monsters.Count : 6 + all_allies.Count;
		for (int i = 0; i < count; i++) {
			fightunitClass u = foes_are_monsters ? all_monsters[i] : (i < 6 ? fight_playerdata[i] : all_allies[i - 6]);
			int d = Mathf.Abs(u.posx - x) + Mathf.Abs(u.posy - y);
			// Distance is counted in steps along x plus y. A neighbour needs no sight check. The
			// strict comparison means the lower index wins a tie.
			if (u.status.Equals("alive") && d < dist && (d < 2 || calc_lineofsightfactor(x, y, u.posx, u.posy, true) < 99)) {
				best = i;
				dist = d;
			}
		}
		if (!foes_are_monsters) {
			// A matching spell overrides the nearest foe when its living caster is within 2 plus
			// the spell's level and in sight. With level 1 that reach is 3, and the last matching
			// spell wins.
			for (int f = 0; f < active_fightspells.Count; f++) {
				fightspellClass fs = active_fightspells[f];
				if (fs.skillid == 16 && fs.targetgroup.Equals("monsters") && fight_playerdata[fs.casterID].status.Equals("alive")) {
					fightunitClass t = fight_playerdata[fs.casterID];
					int d = Mathf.Abs(t.posx - x) + Mathf.Abs(t.posy - y);
					if (d <= 2 + fs.level && (d < 2 || calc_lineofsightfactor(x, y, t.posx, t.posy, true) < 99)) {
						best = fs.casterID;
						dist = d;
					}
				}
			}
		}
		return best;
	}

	/// <summary>
	/// Floor, obstacles and markers stay, so the tile can be drawn on again at once.
	/// </summary>
	public void clear_visuals_at(int x, int y) {
		Int2 pos = new Int2(x, y);
		Tile.DeleteTile(pos, 8);
		Tile.DeleteTile(pos, unitlayer);
		Tile.DeleteTile(pos, conditionlayer);
		Tile.DeleteTile(pos, hpbarlayer);
	}

	public void clear_allyvisuals(int aid) {
		clear_visuals_at(all_allies[aid].posx, all_allies[aid].posy);
	}

	public void clear_monstervisuals(int mid) {
		clear_visuals_at(all_monsters[mid].posx, all_monsters[mid].posy);
	}

	public void draw_ally_using_ALLALLYID(int aid) {
		// Allies use tile set 4 and monsters set 3, with the tile taken from the monster type's
		// pic_id.
		Tile.SetTile(new Int2(all_allies[aid].posx, all_allies[aid].posy), unitlayer, 4, all_allies[aid].mc.pic_id);
	}

	public void draw_monster_using_ALLMONID(int mid) {
		Tile.SetTile(new Int2(all_monsters[mid].posx, all_monsters[mid].posy), unitlayer, 3, all_monsters[mid].mc.pic_id);
	}

	// The unit's condition mark (stunned 1, paralysed 2, poisoned 3, bleeding 4, frozen 5) and its hp bar (0-10).
	public void draw_conditions(fightunitClass u, int hp, int hpmax) {
		Int2 pos = new Int2(u.posx, u.posy);
		// Only one mark shows, chosen in the order stun, poison, bleeding, then cold.
		int mark = 0;
		if (u.stunticker > 0) {
			mark = u.stuntype.Equals("paralysed") ? 2 : 1;
		} else if (u.poisonticker > 0) {
			mark = 3;
		} else if (u.bleedeffect > 0) {
			mark = 4;
		} else if (u.coldeffect > 0) {
			mark = 5;
		}
		if (mark > 0) {
			Tile.SetTile(pos, conditionlayer, 15, mark);
		} else {
			Tile.DeleteTile(pos, conditionlayer);
		}
		// Integer math: 7 of 12 HP gives 70/12 = 5. Negative HP gives 0, and an hpmax of 0 is
		// divided as 1.
		Tile.SetTile(pos, hpbarlayer, 14, 10 * Mathf.Max(0, hp) / Mathf.Max(1, hpmax));
	}

	public void update_allyconditions(int aid) {
		draw_conditions(all_allies[aid], all_allies[aid].hp, all_allies[aid].hpmax);
	}

	public void update_monsterconditions(int mid) {
		draw_conditions(all_monsters[mid], all_monsters[mid].hp, all_monsters[mid].hpmax);
	}

	/// <summary>
	/// Dead monsters are skipped, so their cleared tiles are not drawn again.
	/// </summary>
	public void update_all_monsterhpbars() {
		for (int m = 0; m < all_monsters.Count; m++) {
			if (all_monsters[m].status.Equals("alive")) {
				update_monsterconditions(m);
			}
		}
	}

	public int distance_pl_to_pl(int a, int b) {
		// Counts steps along x plus y and ignores status.
		return Mathf.Abs(fight_playerdata[a].posx - fight_playerdata[b].posx) + Mathf.Abs(fight_playerdata[a].posy - fight_playerdata[b].posy);
	}

	// monsters next to the player that another player or ally stands next to as well
	public int flanked_monstertargets_next_to_player(int pl) {
		int n = 0;
		for (int m = 0; m < all_monsters.Count; m++) {
			if (is_monster_flanked(m, pl)) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// The monster must be standing and next to pl. Another living player or ally, checked through
	/// unit_of from 0 to 5 plus the ally count, must stand next to it too. Allies removed from the
	/// fight carry status "dead", so they do not count.
	/// </summary>
	public bool is_monster_flanked(int mid, int pl) {
		fightunitClass mon = all_monsters[mid];
		if (!mon.status.Equals("alive") || Mathf.Abs(mon.posx - fight_playerdata[pl].posx) + Mathf.Abs(mon.posy - fight_playerdata[pl].posy) != 1) {
			return false;
		}
		for (int i = 0; i < 6 + all_allies.Count; i++) {
			fightunitClass other = unit_of(i);
			if (i != pl && other.status.Equals("alive") && Mathf.Abs(mon.posx - other.posx) + Mathf.Abs(mon.posy - other.posy) == 1) {
				return true;
			}
		}
		return false;
	}

	// the standing monster on the tile; -1 if none
	public int monster_at(int x, int y) {
		for (int m = 0; m < all_monsters.Count; m++) {
			if (all_monsters[m].status.Equals("alive") && all_monsters[m].posx == x && all_monsters[m].posy == y) {
				return m;
			}
		}
		return -1;
	}

	// the living player on the tile; -1 if none
	public int player_at(int x, int y) {
		for (int i = 0; i < fight_playerdata.Count; i++) {
			if (fight_playerdata[i].status.Equals("alive") && fight_playerdata[i].posx == x && fight_playerdata[i].posy == y) {
				return i;
			}
		}
		return -1;
	}

	public List<Int2> free_neighbor_tiles_player(int pl) {
		List<Int2> free = new List<Int2>();
		int x = fight_playerdata[pl].posx;
		int y = fight_playerdata[pl].posy;
		// Checks x+1, x-1, y+1 and y-1 in that order; off-field, blocked and occupied tiles are
		// left out.
		int[] dx = { 1, -1, 0, 0 };
		int[] dy = { 0, 0, 1, -1 };
		for (int d = 0; d < 4; d++) {
			if (is_tile_free(x + dx[d], y + dy[d])) {
				free.Add(new Int2(x + dx[d], y + dy[d]));
			}
		}
		return free;
	}

	public int monstersnexttoplayer(int pl) {
		int n = 0;
		for (int m = 0; m < all_monsters.Count; m++) {
			if (all_monsters[m].status.Equals("alive") && Mathf.Abs(all_monsters[m].posx - fight_playerdata[pl].posx) + Mathf.Abs(all_monsters[m].posy - fight_playerdata[pl].posy) == 1) {
				n++;
			}
		}
		return n;
	}

	/// <summary>
	/// Returns the distance to the nearest standing monster the player is next to or can see, and
	/// 99 when there is none.
	/// </summary>
	public int shortest_distance_to_any_monstersnexttoplayer(int pl) {
		int dist;
		nearest_foe(fight_playerdata[pl].posx, fight_playerdata[pl].posy, true, out dist);
		return dist;
	}

	public int what_is_range_of_poison_dart(int level) {
		// Level 2 gives a range of 5.
		return 3 + level;
	}

	// the time one move takes a player (0-5) or an ally (6+)
	public int movetime(int pl) {
		// Speed 40 gives 250. A speed below 1 is divided as 1.
		return 10000 / Mathf.Max(1, fscalculator.calc_real_playerspeed_after_fightspells(pl));
	}

	public int what_is_skill_timecost(int pl, int skillid) {
		if (fsm.skill_ref.skills_data[skillid].skilltype.Equals("cooldown")) {
			// Cooldown skills take three quarters of a move, with integer rounding down: 250 gives
			// 187.
			return movetime(pl) * 75 / 100;
		}
		return movetime(pl);
	}

	public int what_is_spell_timecost(int pl, int spellid) {
		return movetime(pl);
	}

	// a weapon attack takes as long as a move
	public int what_is_attack_timecost(int pl) {
		return movetime(pl);
	}

	public void increase_playertimer_for_skilluse(int pl, int skillid) {
		fight_playerdata[pl].playertimer += what_is_skill_timecost(pl, skillid);
	}

	public void increase_playertimer_for_spelluse(int pl, int spellid, int ol) {
		int cost = what_is_spell_timecost(pl, spellid);
		// Only damage spells cast with overclock above 0 are scaled, as a percent; a modifier of
		// 120 turns 250 into 300.
		if (ol > 0 && fsm.spell_ref.spells_data[spellid].is_this_a_damage_spell) {
			cost = fsm.overclock_timing_modifier(ol) * cost / 100;
		}
		fight_playerdata[pl].playertimer += cost;
	}

	public void record_a_rechargeable_skilluse_in_skilldailytracker(int pl, int skillid) {
		// Passes cooldown_turns to the skill's tracker.
		fsm.players[pl].add_to_tracker(skillid, cooldown_turns);
	}

	// A use can teach: the lower the proficiency, the likelier one point more after a won fight (once a skill a fight).
	public void record_skilluse_and_record_potential_gain(int pl, int skillid) {
		int prof = fsm.players[pl].what_is_skill_prof(skillid, false);
		// The roll 0-99 must reach the proficiency, so proficiency 30 gives a 70 percent chance,
		// 100 or more never gains, and 0 is skipped. The list keeps one entry per skill each
		// fight.
		if (prof > 0 && !fight_playerdata[pl].skillgains.Contains(skillid) && Random.Range(0, 100) >= prof) {
			fight_playerdata[pl].skillgains.Add(skillid);
		}
	}

	// A spell cast in a won fight becomes known to the party.
	public void record_spelluse_and_record_potential_gain(int pl, int spellid) {
		// Each spell is listed once per player and fight.
		if (!fight_playerdata[pl].spells_used.Contains(spellid)) {
			fight_playerdata[pl].spells_used.Add(spellid);
		}
	}
}
