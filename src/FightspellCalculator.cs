/*
 * Turns the FightCalculator's active_fightspells list into per-unit numbers by filtering on target
 * group and ID and summing the matching fields. Index pl covers players 0-5 and allies from 6, and
 * an ally reads all_allies[pl - 6]. initiate_my_stuff must run first, since every method reads
 * calculator or fsm.
 */
using UnityEngine;
using System.Collections.Generic;

// What the active fightspells make of a fighter: armour, speed, resistances, blocks.
public class FightspellCalculator : MonoBehaviour {
	FightCalculator calculator;
	FightSceneManagement fsm;

	public void initiate_my_stuff() {
		calculator = GetComponent<FightCalculator>();
		fsm = GetComponent<FightSceneManagement>();
	}

	// does the fightspell act on player 0-5 / ally 6+?
	public bool applies_to_player(fightspellClass fs, int pl) {
		return fs.targetgroup.Equals("players") || fs.targetgroup.Equals("all") || (fs.targetgroup.Equals("player") && fs.targetID == pl);
	}

	public bool applies_to_monster(fightspellClass fs, int mid) {
		return fs.targetgroup.Equals("monsters") || fs.targetgroup.Equals("all") || (fs.targetgroup.Equals("monster") && fs.targetID == mid);
	}

	/// <summary>
	/// Returns the level of the first skill-35 spell this unit cast, or 0 if there is none; a
	/// second such spell would be ignored.
	/// </summary>
	public int active_overclock_level(int pl) {
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (calculator.active_fightspells[i].skillid == 35 && calculator.active_fightspells[i].casterID == pl) {
				return calculator.active_fightspells[i].level;
			}
		}
		return 0;
	}

	public int calc_ACboost_for_player_from_fightspells(int pl) {
		int boost = 0;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (applies_to_player(calculator.active_fightspells[i], pl)) {
				boost += calculator.active_fightspells[i].ACboost;
			}
		}
		return boost;
	}

	// speed of player 0-5 / ally 6+ after haste, slow and the cold
	public int calc_real_playerspeed_after_fightspells(int pl) {
		int speed;
		if (pl < 6) {
			speed = fsm.players[pl].plrealspeed;
		} else {
			speed = calculator.all_allies[pl - 6].mc.speed;
		}
		int percent = 100 - calculator.unit_of(pl).coldeffect;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (applies_to_player(calculator.active_fightspells[i], pl)) {
				percent += calculator.active_fightspells[i].speedboost_percent;
			}
		}
		return Mathf.Max(1, speed * Mathf.Max(10, percent) / 100);
	}

	/// <summary>
	/// Same formula as for players, using the monster's own speed.
	/// </summary>
	public int calc_monsterspeed_after_fightspells(int mid) {
		fightunitClass mon = calculator.all_monsters[mid];
		int percent = 100 - mon.coldeffect;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (applies_to_monster(calculator.active_fightspells[i], mid)) {
				percent += calculator.active_fightspells[i].speedboost_percent;
			}
		}
		return Mathf.Max(1, mon.mc.speed * Mathf.Max(10, percent) / 100);
	}

	public int calc_undeadboost_for_monster_from_fightspells(int mid) {
		int boost = 0;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (applies_to_monster(calculator.active_fightspells[i], mid)) {
				boost += calculator.active_fightspells[i].undeadboost;
			}
		}
		return boost;
	}

	public int calc_ACboost_for_monster_from_fightspells(int mid) {
		int boost = 0;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (applies_to_monster(calculator.active_fightspells[i], mid)) {
				boost += calculator.active_fightspells[i].ACboost;
			}
		}
		return boost;
	}

	// what the fightspells add to a resistance of the monster (a curse takes away)
	public int calc_resboost_for_monster_from_fightspells(int mid, string resname) {
		int boost = 0;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (calculator.active_fightspells[i].resnames.Contains(resname) && applies_to_monster(calculator.active_fightspells[i], mid)) {
				boost += calculator.active_fightspells[i].resboost;
			}
		}
		return boost;
	}

	public bool is_there_magicblock_active_on_player(int pl) {
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (calculator.active_fightspells[i].magicblock && applies_to_player(calculator.active_fightspells[i], pl)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only the exact group "monsters" counts; an "all" spell or a single-monster spell with this
	/// skill id does not block.
	/// </summary>
	public bool no_allmon_fightspell_with_this_skillid_already(int skillid) {
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (calculator.active_fightspells[i].skillid == skillid && calculator.active_fightspells[i].targetgroup.Equals("monsters")) {
				return false;
			}
		}
		return true;
	}

	// as_caster: one the player cast; else one acting on the player
	public bool no_fightspell_with_this_skillid_already(int pl, int skillid, bool as_caster) {
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			fightspellClass fs = calculator.active_fightspells[i];
			if (fs.skillid == skillid && ((as_caster && fs.casterID == pl) || (!as_caster && applies_to_player(fs, pl)))) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checks only spells this unit cast, never spells cast on it by others.
	/// </summary>
	public bool no_fightspell_with_this_spellid_already(int pl, int spellid) {
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			if (calculator.active_fightspells[i].spellid == spellid && calculator.active_fightspells[i].casterID == pl) {
				return false;
			}
		}
		return true;
	}

	// a resistance of player 0-5 / ally 6+: its own and what the fightspells add, at most 100
	public int res_forplayer_afterfightspells(int pl, string resname) {
		int res;
		if (pl < 6) {
			Playerclass p = fsm.players[pl];
			switch (resname) {
			case "fire": res = p.plrealresfire; break;
			case "cold": res = p.plrealrescold; break;
			case "elec": res = p.plrealreselec; break;
			case "magic": res = p.plrealresmagic; break;
			case "poison": res = p.plrealrespoison; break;
			case "drain": res = p.plrealresdrain; break;
			case "crit": res = p.plrealrescrit; break;
			default: res = p.plrealresparal; break;
			}
		} else {
			monsterclass mc = calculator.all_allies[pl - 6].mc;
			switch (resname) {
			case "fire": res = mc.mon_resfire; break;
			case "cold": res = mc.mon_rescold; break;
			case "elec": res = mc.mon_reselec; break;
			case "magic": res = mc.mon_resmagic; break;
			case "poison": res = mc.mon_respoison; break;
			case "drain": res = mc.mon_resdrain; break;
			case "crit": res = mc.mon_rescrit; break;
			default: res = mc.mon_resparal; break;
			}
		}
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			fightspellClass fs = calculator.active_fightspells[i];
			if (fs.resnames.Contains(resname) && applies_to_player(fs, pl)) {
				res += fs.resboost;
			}
		}
		return Mathf.Min(100, res);
	}

	public int resfire_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "fire"); }
	public int rescold_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "cold"); }
	public int reselec_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "elec"); }
	public int resmagic_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "magic"); }
	public int resdrain_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "drain"); }
	public int rescrit_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "crit"); }
	/// <summary>
	/// "paral" reaches the default branch, and spells must list "paral" in resnames to add to it.
	/// </summary>
	public int respara_forplayer_afterfightspells(int pl) { return res_forplayer_afterfightspells(pl, "paral"); }
}
