/*
 * Runs the fight's time loop. Each pass picks the living unit with the lowest timer; if that timer
 * is still positive, every clock moves down by that amount so the chosen unit reaches zero, and
 * the pass repeats. A unit at zero first suffers poison, bleeding and the halving of cold, then
 * may lose its turn to a stun. Monsters and allies then pick an action in unit_acts, push their
 * timer forward, and the loop goes on. A player's turn ends the loop after that player's cooldown
 * skills tick down. Actors are numbered 0–5 for players, 6 + ally id for allies and 100 + index
 * for monsters.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

// The fight's clock: the one whose timer runs out first acts. Monsters and allies act at once; a player gets the choice.
public class TurnCode : MonoBehaviour {
	FightSceneManagement fsm;
	FightCalculator calculator;

	/// <summary>
	/// Both components are fetched from the same GameObject; this must run before fightturn, which
	/// uses them without checks.
	/// </summary>
	public void initiate_my_stuff() {
		fsm = GetComponent<FightSceneManagement>();
		calculator = GetComponent<FightCalculator>();
	}

	public void fightturn() {
		fsm.abortbutton_showing = false;
		// Each pass either advances time or resolves one actor. fight_is_over is checked before
		// every pass, so a death during a monster's or ally's action ends the loop at the next
		// check.
		while (!fight_is_over()) {
			// the next actor: the lowest timer (players first, then monsters, then allies on a tie)
			int actor = -1;
			// Starting at int.MaxValue means the first candidate's timer always replaces it.
			int lowest = int.MaxValue;
			for (int i = 0; i < 6; i++) {
				if (calculator.fight_playerdata[i].status.Equals("alive") && calculator.fight_playerdata[i].playertimer < lowest) {
					lowest = calculator.fight_playerdata[i].playertimer;
					actor = i;
				}
			}
			for (int m = 0; m < calculator.all_monsters.Count; m++) {
				if (calculator.all_monsters[m].status.Equals("alive") && calculator.all_monsters[m].playertimer < lowest) {
					lowest = calculator.all_monsters[m].playertimer;
					actor = 100 + m;
				}
			}
			// Allies are read through the active list, so only active allies are candidates;
			// unlike players and monsters, they are not filtered by status here.
			for (int a = 0; a < calculator.active_allies_and_their_ID.Count; a++) {
				int aid = calculator.active_allies_and_their_ID[a];
				if (calculator.all_allies[aid].playertimer < lowest) {
					lowest = calculator.all_allies[aid].playertimer;
					actor = 6 + aid;
				}
			}
			// Example: lowest timers 30 for a player and 45 for a monster → pass_time(30) leaves
			// the player at 0 and the monster at 15, and the next pass picks the player with
			// lowest 0.
			if (lowest > 0) {
				pass_time(lowest);
				continue;
			}
			if (actor >= 100) {
				fightunitClass mon = calculator.all_monsters[actor - 100];
				// The monster's turn-start wounds come first. A stun is checked only if it
				// survives, and it acts only if neither stops it.
				if (!monster_suffers_at_turnstart(actor - 100) && !loses_the_turn(mon, mon.mc.bigsentencename)) {
					unit_acts(mon, actor - 100, false);
				}
			} else if (!suffers_at_turnstart(actor)) {
				// Allies go through the same wounds and stun check as players, then act like
				// monsters but against the monsters.
				if (actor > 5) {
					unit_acts(calculator.all_allies[actor - 6], actor - 6, true);
				} else {
					// At a player's turn, each cooldown-type skill whose tracker is above 0 drops
					// by one, e.g. 2 becomes 1. A skill therefore needs as many of that player's
					// turns as its tracker holds to reach 0.
					for (int s = 0; s < fsm.skill_ref.skills_data.Count; s++) {
						if (fsm.skill_ref.skills_data[s].skilltype.Equals("cooldown") && fsm.players[actor].what_is_tracker(s) > 0) {
							fsm.players[actor].add_to_tracker(s, -1);
						}
					}
					// Returning here hands control to the player's turn; the loop does not resume
					// by itself, and fightturn has to be called again.
					fsm.begin_player_turn(actor);
					return;
				}
			}
		}
	}

	// victory when no monster stands, defeat when no player does
	bool fight_is_over() {
		// A non-empty fightoutcome means the fight was already decided, so neither victory nor
		// defeat is declared again.
		if (!fsm.fightoutcome.Equals(string.Empty)) {
			return true;
		}
		// Victory is checked before the players, so if no monster and no player is left standing
		// at once, declare_victory is the one called.
		if (calculator.monsters_standing() == 0) {
			fsm.declare_victory();
			return true;
		}
		for (int i = 0; i < 6; i++) {
			if (calculator.fight_playerdata[i].status.Equals("alive")) {
				return false;
			}
		}
		// Reached only when none of the six player slots is "alive".
		fsm.process_defeat();
		return true;
	}

	// every timer runs down; fightspells run out (a time bomb goes off)
	void pass_time(int t) {
		// All six player slots and every ally in all_allies are run down, not only living or
		// active ones.
		for (int i = 0; i < 6; i++) {
			calculator.fight_playerdata[i].playertimer -= t;
		}
		for (int m = 0; m < calculator.all_monsters.Count; m++) {
			calculator.all_monsters[m].playertimer -= t;
		}
		for (int a = 0; a < calculator.all_allies.Count; a++) {
			calculator.all_allies[a].playertimer -= t;
		}
		// The loop runs backwards so that removing entry f does not shift the entries still to be
		// visited. Each spell's duration falls by the same t as the timers.
		for (int f = calculator.active_fightspells.Count - 1; f > -1; f--) {
			fightspellClass fs = calculator.active_fightspells[f];
			fs.duration -= t;
			if (fs.duration <= 0) {
				fsm.remove_fightspell(f);
				// Spell ids 19 and 21 end through explode_bomb instead of the plain run-out
				// message.
				if (fs.spellid == 19 || fs.spellid == 21) {
					fsm.QA_script.explode_bomb(fs);
				} else {
					fsm.show_message_short_retainer(fs.displayname + " runs out.");
				}
			}
		}
		// The spell display is refreshed once after the whole pass, even when nothing ran out.
		fsm.update_fightspelldisplay();
	}

	// a stun or paralysis puts the turn off
	bool loses_the_turn(fightunitClass u, string name) {
		// A stunticker below 1 means no stun. Otherwise the whole stun is paid as time: stunticker
		// 40 adds 40 to the timer and resets to 0, so the unit comes up again only after that time
		// has passed.
		if (u.stunticker < 1) {
			return false;
		}
		u.playertimer += u.stunticker;
		u.stunticker = 0;
		fsm.show_message_short_retainer(name + " is " + u.stuntype + " and loses time.");
		return true;
	}

	// Poison, bleeding and the cold at the turn of player 0-5 / ally 6+; true when it falls or loses the turn.
	bool suffers_at_turnstart(int pl) {
		fightunitClass u = calculator.unit_of(pl);
		// Players are named by playername, allies by their monster's sentence name plus " ally".
		string name = pl < 6 ? fsm.players[pl].playername : u.mc.bigsentencename + " ally";
		int dam = wounds_at_turnstart(u);
		if (dam > 0) {
			// A killing amount removes the unit through process_playerdeath or remove_an_ally and
			// returns true, so fightturn skips its action and the stun check is never reached.
			bool killed = fsm.take_damage_and_show_damagetext_and_vibrate(pl, dam, "damage");
			if (killed) {
				fsm.show_message_short_retainer(name + " succumbs to the wounds.");
				if (pl < 6) {
					fsm.process_playerdeath(pl);
				} else {
					calculator.remove_an_ally(pl - 6);
				}
				return true;
			}
			fsm.show_message_short_retainer(name + " loses " + dam + " health to poison and bleeding.");
		}
		// Conditions and display are refreshed even when no damage was taken, because cold was
		// halved and the tickers may have changed.
		if (pl < 6) {
			fsm.update_playerconditions(pl);
			fsm.update_playerdisplay(pl);
		} else {
			calculator.update_allyconditions(pl - 6);
		}
		return loses_the_turn(u, name);
	}

	// what poison and bleeding take at the unit's turn; the cold thaws by half
	int wounds_at_turnstart(fightunitClass u) {
		// Integer halving: cold 5 → 2, and 1 → 0.
		u.coldeffect = u.coldeffect / 2;
		int dam = 0;
		if (u.poisonticker > 0) {
			// Poison deals half its ticker, at least 1, and the ticker drops by the same amount.
			// Ticker 7 → 3 damage, leaving 4; then 2 damage, leaving 2; then 1, leaving 1; then 1,
			// leaving 0.
			int p = Mathf.Max(1, u.poisonticker / 2);
			u.poisonticker -= p;
			dam += p;
		}
		// Bleeding deals its full value, then drops by one: bleed 3 deals 3, 2 and 1 over three
		// turns, 6 in all.
		if (u.bleedeffect > 0) {
			dam += u.bleedeffect;
			u.bleedeffect--;
		}
		return dam;
	}

	// Poison and bleeding at a monster's turn; true when it falls.
	bool monster_suffers_at_turnstart(int mid) {
		fightunitClass mon = calculator.all_monsters[mid];
		int dam = wounds_at_turnstart(mon);
		if (dam > 0) {
			// Clamped at 0 so the hp == 0 check below catches any lethal amount.
			mon.hp = Mathf.Max(0, mon.hp - dam);
			fsm.show_hpimpact(dam, "damage", mon.posx, mon.posy);
			if (mon.hp == 0) {
				fsm.show_message_short_retainer(mon.mc.bigsentencename + " succumbs to the wounds.");
				calculator.remove_a_monster(mid);
				return true;
			}
			fsm.show_message_short_retainer(mon.mc.bigsentencename + " loses " + dam + " health to poison and bleeding.");
		}
		// A surviving monster does not lose its turn here; fightturn checks its stun separately
		// through loses_the_turn.
		calculator.update_monsterconditions(mid);
		return false;
	}

	// A monster (against the party) or an ally (against the monsters) takes the first of its actions that fits: melee, shoot or advance.
	void unit_acts(fightunitClass u, int id, bool is_ally) {
		int dist;
		// target is a player 0–5 or an ally 6+ for a monster, and a monster index for an ally. A
		// negative target makes every action fail its check below.
		int target = calculator.nearest_foe(u.posx, u.posy, is_ally, out dist);
		int speed = is_ally ? calculator.fscalculator.calc_real_playerspeed_after_fightspells(6 + id) : calculator.fscalculator.calc_monsterspeed_after_fightspells(id);
		// If no action fits, the unit still spends the time of a time cost of 100.
		int timecost = 100;
		// Every recharge above 0 falls by one before the choice: an action set to recharge_needed
		// 1 is usable on the unit's next turn, and 2 skips one turn. recharges is indexed like
		// mc.actions and needs at least as many entries.
		for (int k = 0; k < u.recharges.Count; k++) {
			if (u.recharges[k] > 0) {
				u.recharges[k]--;
			}
		}
		for (int k = 0; k < u.mc.actions.Count; k++) {
			monsteraction a = u.mc.actions[k];
			// An action is taken only if it has a target, a finished recharge, a foe distance
			// inside its min–max range, enough sp, and a 0–99 roll under chance_if_possible.
			// Chance 100 therefore always passes and 0 never does. Actions are tried in list
			// order, so earlier ones come first.
			if (target < 0 || u.recharges[k] > 0 || dist < a.distance_to_any_enemy_min || dist > a.distance_to_any_enemy_max || u.sp < a.mana_required || Random.Range(0, 100) >= a.chance_if_possible) {
				continue;
			}
			if (a.type.Equals("melee") || a.type.Equals("shoot")) {
				attack(u, id, is_ally, target, a);
			} else if (a.type.Equals("advance")) {
				// A blocked advance counts as not taken, and the next action is tried.
				if (!advance(u, id, is_ally, target)) {
					continue;
				}
			} else {
				Debug.LogWarning("monster action type " + a.type + " of " + u.mc.mon_name + " not handled in fights");
				continue;
			}
			// Only a taken action spends its mana, sets its recharge and sets the time cost.
			u.sp -= a.mana_required;
			u.recharges[k] = a.recharge_needed;
			timecost = a.timecost_relevant_to_basespeed;
			break;
		}
		// The integer math runs in this order: 10000 / speed first, then × timecost / 100. Speed
		// 50, timecost 100 → 200; speed 30, timecost 150 → 333 × 150 / 100 = 499. Speed 0 counts
		// as 1, and the result is at least 1.
		u.playertimer += Mathf.Max(1, 10000 / Mathf.Max(1, speed) * timecost / 100);
	}

	void attack(fightunitClass u, int id, bool is_ally, int target, monsteraction a) {
		fightunitClass t = is_ally ? calculator.all_monsters[target] : calculator.unit_of(target);
		// A player target uses its real evade; a monster or ally target uses its monster's evade.
		int evade = target < 6 && !is_ally ? fsm.players[target].plrealevade : t.mc.evade;
		// A hit needs the 0–99 roll to be under accuracy minus half the evade: accuracy 80 and
		// evade 30 → 65, a 65% chance.
		if (Random.Range(0, 100) >= a.accuracy - evade / 2) {
			string tname = is_ally ? t.mc.sentencename : (target < 6 ? fsm.players[target].playername : t.mc.sentencename + " ally");
			fsm.show_message_short_retainer((is_ally ? u.mc.bigsentencename + " ally" : u.mc.bigsentencename) + " misses " + tname + ".");
			return;
		}
		// Passing -1 for monster targets leaves out the poison resistance in damage_of_action.
		damageparametersClass damp = damage_of_action(u.mc, a, is_ally ? -1 : target);
		damp.actor_id = is_ally ? 6 + id : id;
		damp.target_id = target;
		if (is_ally) {
			fsm.damagetomonster(damp);
		} else {
			fsm.damagetoplayer(damp);
		}
	}

	// one step that brings the unit nearer to its target
	bool advance(fightunitClass u, int id, bool is_ally, int target) {
		fightunitClass t = is_ally ? calculator.all_monsters[target] : calculator.unit_of(target);
		// Distances are Manhattan, and a step is taken only if it makes that distance smaller.
		int now = Mathf.Abs(t.posx - u.posx) + Mathf.Abs(t.posy - u.posy);
		int[] dx = { 1, -1, 0, 0 };
		int[] dy = { 0, 0, 1, -1 };
		// Directions are tried in the order +x, −x, +y, −y, and the first free step that comes
		// closer wins.
		for (int d = 0; d < 4; d++) {
			int nx = u.posx + dx[d];
			int ny = u.posy + dy[d];
			if (Mathf.Abs(t.posx - nx) + Mathf.Abs(t.posy - ny) < now && calculator.is_tile_free(nx, ny)) {
				if (is_ally) {
					fsm.move_ally_to(id, nx, ny);
				} else {
					fsm.move_monster_to(id, nx, ny);
				}
				return true;
			}
		}
		return false;
	}

	// The hit a monster action's damages strings describe ("slice 4-9", "fire 4-10", "poison 25" chance, "lifesteal 50" percent ...) against player 0-5 / ally 6+ (-1: against a monster, whose own resistances count later).
	public damageparametersClass damage_of_action(monsterclass mc, monsteraction a, int target) {
		damageparametersClass damp = new damageparametersClass();
		damp.verb_for_fightmessage = a.actiontext;
		for (int i = 0; i < a.damages.Count; i++) {
			// Each entry must be exactly two words, a kind and a number or range; anything else is
			// logged and skipped. "slice 4-9" gives lo 4 and hi 9. "poison 25" has no dash, so
			// range holds one part and lo and hi are both 25.
			string[] words = a.damages[i].Split(' ');
			string[] range = words[words.Length - 1].Split('-');
			int lo;
			int hi;
			if (words.Length != 2 || !int.TryParse(range[0], out lo) || !int.TryParse(range[range.Length - 1], out hi)) {
				Debug.LogError("unreadable damage " + a.damages[i] + " in an action of " + mc.mon_name);
				continue;
			}
			switch (words[0]) {
			// A later entry of the same kind overwrites an earlier one.
			case "slice": damp.dam_slice_min = lo; damp.dam_slice_max = hi; break;
			case "pierce": damp.dam_pierce_min = lo; damp.dam_pierce_max = hi; break;
			case "bludg": damp.dam_bludg_min = lo; damp.dam_bludg_max = hi; break;
			case "fire": damp.dam_fire_min = lo; damp.dam_fire_max = hi; break;
			case "elec": damp.dam_elec_min = lo; damp.dam_elec_max = hi; break;
			case "drain": damp.dam_drain_min = lo; damp.dam_drain_max = hi; break;
			case "magic": damp.dam_magic_min = lo; damp.dam_magic_max = hi; break;
			// Cold's freeze is three times its maximum: "cold 2-5" → cold_freeze 15.
			case "cold": damp.dam_cold_min = lo; damp.dam_cold_max = hi; damp.cold_freeze = 3 * hi; break;
			case "crit": damp.crit_chance = lo; break;
			case "bleed": damp.cut_chance = lo; break;
			// Stun strength is the monster's str, at least 1.
			case "stun": damp.stun_chance = lo; damp.stun_strength = Mathf.Max(1, mc.str); break;
			// Paralysis strength is 10000 divided by the monster's speed, with speed 0 counted as
			// 1: speed 40 → 250.
			case "paralyse": damp.paralyse_chance = lo; damp.paralyse_strength = 10000 / Mathf.Max(1, mc.speed); break;
			case "lifesteal": damp.lifesteal_percentage = lo; break;
			case "poison":
				// the venom's strength is the monster's: half its strength to its strength
				int res = target < 0 ? 0 : calculator.fscalculator.res_forplayer_afterfightspells(target, "poison");
				// The chance is scaled down by resistance: lo 25 and resistance 40 → 25 × 60 / 100
				// = 15, so rolls 0–14 poison. With target -1, resistance is 0. On a hit, str 9
				// gives poison 4–9.
				if (Random.Range(0, 100) < lo * (100 - res) / 100) {
					damp.dam_poison_min = Mathf.Max(1, mc.str / 2);
					damp.dam_poison_max = Mathf.Max(1, mc.str);
				}
				break;
			default:
				Debug.LogError("unknown damage kind " + words[0] + " in an action of " + mc.mon_name);
				break;
			}
		}
		return damp;
	}
}
