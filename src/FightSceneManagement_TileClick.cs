using UnityEngine;
using UnityEngine.UI;
using SpriteTile;

public partial class FightSceneManagement : ManagersThatResizeStuff
{
	// A tile of the fight field clicked while a target is chosen: the reserved quick action acts there (a monster, a player, the centre of an area, a place to go).
	// With no target to choose, the acting player steps to a free tile next to him or attacks a monster with his weapon.
	public void fighttile_clicked(int x, int y) {
		if (!abortbutton_showing && QuickActionsPanel.activeSelf) {
			if (calculator.free_neighbor_tiles_player(playeracting).Contains(new Int2(x, y))) {
				// a step there, and the turn passes
				move_player_to(playeracting, x, y);
				calculator.fight_playerdata[playeracting].playertimer += calculator.movetime(playeracting);
				turncode.fightturn();
				return;
			}
			int mid = calculator.monster_at(x, y);
			if (mid > -1) {
				weapon_attack(playeracting, mid);
				return;
			}
		}
		if (!abortbutton_showing || targetmode_showing.Equals(string.Empty)) {
			Debug.LogWarning("fight tile " + x + "," + y + " clicked while no target is chosen");
			return;
		}
		if (targetmode_showing.Equals("help")) {
			int pl = calculator.player_at(x, y);
			if (pl > -1 && PlayerTargetBtns[pl].activeSelf) {
				playertarget_clicked(pl);
			} else {
				show_message_short_retainer("Choose one of the players shown.");
			}
			return;
		}
		if (!marked_tiles.Contains(new Int2(x, y))) {
			if (targetmode_showing.Equals("normal")) {
				show_message_short_retainer("There is no target for " + ChooseTargetTypeText.GetComponent<Text>().text + " there.");
			} else {
				show_message_short_retainer("That place is out of reach.");
			}
			return;
		}
		int caster = playeraborting;
		bool won = QA_script.execute_targeted_quickaction(caster, aborting_type, aborting_skillspellnumber, aborting_level, x, y);
		if (aborting_type.Equals("spell")) {
			calculator.record_spelluse_and_record_potential_gain(caster, aborting_skillspellnumber);
		} else {
			calculator.record_skilluse_and_record_potential_gain(caster, aborting_skillspellnumber);
		}
		show_playertargets(false, caster, string.Empty, 0, string.Empty, false, false, false);
		AbortBtn.SetActive(false);
		abortbutton_showing = false;
		update_playerdisplay(caster);
		update_fightspelldisplay();
		if (won) {
			declare_victory();
			return;
		}
		turncode.fightturn();
	}

	// The player's weapon on the monster: within the attack range of this turn, and in sight past the next tile; a refusal spends no time.
	void weapon_attack(int pl, int mid) {
		fightunitClass me = calculator.fight_playerdata[pl];
		fightunitClass mon = calculator.all_monsters[mid];
		int dist = Mathf.Abs(mon.posx - me.posx) + Mathf.Abs(mon.posy - me.posy);
		if (dist > attackrange) {
			show_message_short_retainer(mon.mc.bigsentencename + " is out of range (which is " + attackrange + ").");
			return;
		}
		if (dist > 1 && calculator.calc_lineofsightfactor(me.posx, me.posy, mon.posx, mon.posy, false) >= 99) {
			show_message_short_retainer(players[pl].playername + " cannot see " + mon.mc.sentencename + " from here.");
			return;
		}
		damageparametersClass damp = weaponhit_of(pl);
		damp.target_id = mid;
		bool killed = damagetomonster(damp);
		calculator.fight_playerdata[pl].playertimer += calculator.what_is_attack_timecost(pl);
		if (killed && calculator.monsters_standing() == 0) {
			declare_victory();
			return;
		}
		turncode.fightturn();
	}

	// The hit of the player's weapon (its damage in its kind, the player's critical chance) and what the boosts on the player add to it.
	damageparametersClass weaponhit_of(int pl) {
		Playerclass p = players[pl];
		bool ranged = p.do_I_carry_ranged_weapon();
		damageparametersClass damp = new damageparametersClass();
		damp.actor_id = pl;
		damp.crit_chance = p.plrealcrit;
		int dmin = p.pldam_min;
		int dmax = p.pldam_max;
		bool determined = false;
		string arrow = string.Empty;
		for (int i = 0; i < calculator.active_fightspells.Count; i++) {
			fightspellClass fs = calculator.active_fightspells[i];
			if (!calculator.fscalculator.applies_to_player(fs, pl)) {
				continue;
			}
			switch (fs.skillid) {
			case 13://DETERMINATION: determined to win, the player hits harder
				dmin += 2 * fs.level;
				dmax += 2 * fs.level;
				determined = true;
				break;
			case 41://FLAMING ARROWS: the ammunition burns
				if (ranged) {
					damp.dam_fire_min = 1 + fs.level;
					damp.dam_fire_max = 3 + 2 * fs.level;
					arrow += "flaming ";
				}
				break;
			case 43://SPIRIT ARROWS: the elven spirits make the ammunition magical
				if (ranged) {
					damp.dam_magic_min = 1 + fs.level;
					damp.dam_magic_max = 3 + 2 * fs.level;
					arrow += "spirit ";
				}
				break;
			case 38://POISON BOOST: the poisoned weapon, melee or bow, poisons what it hits
				if (p.platwillaction_weaponid != -1) {
					damp.dam_poison_min = 2 + fs.level;
					damp.dam_poison_max = 4 + 2 * fs.level;
				}
				break;
			}
		}
		switch (p.what_is_weapon_damagekind()) {
		case "pierce": damp.dam_pierce_min = dmin; damp.dam_pierce_max = dmax; break;
		case "bludg": damp.dam_bludg_min = dmin; damp.dam_bludg_max = dmax; break;
		default: damp.dam_slice_min = dmin; damp.dam_slice_max = dmax; break;
		}
		damp.verb_for_fightmessage = "hits";
		if (ranged) {
			damp.verb_for_fightmessage = arrow.Equals(string.Empty) ? "shoots" : "shoots a " + arrow + "arrow at";
		}
		if (determined) {
			damp.verb_for_fightmessage = "determinedly " + damp.verb_for_fightmessage;
		}
		return damp;
	}
}
