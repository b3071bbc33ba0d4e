/*
 * Lets the player choose targets and resolves what happens to them. show_playertargets marks the
 * tiles or shows the portrait buttons a click may choose and records the kind in
 * targetmode_showing. playertarget_clicked applies a reserved helping spell or skill to a chosen
 * player, and abort_Btn_clicked gives the reservation back instead; both go on from the aborting_
 * fields. damagetomonster resolves a hit against armour and resistances with its side effects, and
 * declare_victory and process_defeat end the fight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;
using anon;

public partial class FightSceneManagement : ManagersThatResizeStuff
{
	public List<Int2> marked_tiles = new List<Int2>(); //the tiles a click can choose now, marked on the field
	/// <summary>
	/// Summed from the monster groups by start_fight; declare_victory uses it as its starting gold.
	/// </summary>
	public int fight_bonusgold;
	public string targetmode_showing = string.Empty; //the kind of target a click chooses now: "help" (portraits), "normal" (monsters), or a marked tile

	// Which players, monsters or tiles a click can choose now; the chosen kind is shown (portrait buttons or tile marks).
	public void show_playertargets(bool showing, int pl, string targetmode, int range, string targetfilter, bool ignore_lineofsight, bool mark_range, bool playerportraits) {
		// The old marks and buttons go first, so every call, showing or not, starts from a clear
		// field.
		for (int i = 0; i < marked_tiles.Count; i++) {
			Tile.DeleteTile(marked_tiles[i], FightCalculator.markerlayer);
		}
		marked_tiles.Clear();
		for (int i = 0; i < PlayerTargetBtns.Count; i++) {
			PlayerTargetBtns[i].SetActive(false);
		}
		// Portrait choice is recorded as "help" whatever targetmode says.
		targetmode_showing = playerportraits ? "help" : targetmode;
		if (!showing) {
			targetmode_showing = string.Empty;
			return;
		}
		fightunitClass me = calculator.fight_playerdata[pl];
		if (playerportraits) {
			for (int i = 0; i < 6; i++) {
				// "any player" shows all six buttons, the caster and dead players included;
				// otherwise only living players other than the caster within range count.
				if (targetfilter.Equals("any player") || (i != pl && calculator.fight_playerdata[i].status.Equals("alive") && calculator.distance_pl_to_pl(pl, i) <= range)) {
					PlayerTargetBtns[i].SetActive(true);
				}
			}
		} else if (targetmode.Equals("normal")) {
			for (int m = 0; m < calculator.all_monsters.Count; m++) {
				fightunitClass mon = calculator.all_monsters[m];
				// Manhattan distance: the caster at (3,3) and a monster at (5,4) are 3 apart.
				int dist = Mathf.Abs(mon.posx - me.posx) + Mathf.Abs(mon.posy - me.posy);
				// Adjacent monsters skip the sight check, and a sight factor of 99 or more counts
				// as blocked. "flanked" and "exorcise" narrow the choice further; other filter
				// names add no condition.
				if (mon.status.Equals("alive") && dist <= range && (ignore_lineofsight || dist < 2 || calculator.calc_lineofsightfactor(me.posx, me.posy, mon.posx, mon.posy, false) < 99)
					&& (!targetfilter.Equals("flanked") || calculator.is_monster_flanked(m, pl)) && (!targetfilter.Equals("exorcise") || mon.mc.is_it_an_undead)) {
					marked_tiles.Add(new Int2(mon.posx, mon.posy));
				}
			}
			// With the "curse" filter every living player's tile is marked too, the caster's
			// included.
			for (int i = 0; i < 6 && targetfilter.Equals("curse"); i++) {
				if (calculator.fight_playerdata[i].status.Equals("alive")) {
					marked_tiles.Add(new Int2(calculator.fight_playerdata[i].posx, calculator.fight_playerdata[i].posy));
				}
			}
		} else if (mark_range) {
			// Coordinates run from 1 to the arena size. "areaimpact" marks every tile in range;
			// other modes mark only free tiles.
			for (int x = 1; x <= FightCalculator.arena_width; x++) {
				for (int y = 1; y <= FightCalculator.arena_height; y++) {
					if (Mathf.Abs(x - me.posx) + Mathf.Abs(y - me.posy) <= range && (targetmode.Equals("areaimpact") || calculator.is_tile_free(x, y))) {
						marked_tiles.Add(new Int2(x, y));
					}
				}
			}
		}
		for (int i = 0; i < marked_tiles.Count; i++) {
			Tile.SetTile(marked_tiles[i], FightCalculator.markerlayer, 11, 190);
		}
	}

	// A player portrait clicked while choosing the target of a helping spell: the spell acts on that player.
	public void playertarget_clicked(int target) {
		// Acts only during a target choice and only on a player whose button is shown.
		if (!abortbutton_showing || target < 0 || target > 5 || !PlayerTargetBtns[target].activeSelf) {
			Debug.LogWarning("player " + target + " is not a target to choose now");
			return;
		}
		int caster = playeraborting;
		int lvl = aborting_level;
		fightunitClass tfd = calculator.fight_playerdata[target];
		string tname = players[target].playername;
		bool dead = tfd.status.Equals("dead");
		int amount = 0;
		string message = string.Empty;
		// Dead targets are refused unless the reserved number is 6.
		if (dead && aborting_skillspellnumber != 6) {
			show_message_short_retainer(tname + " is dead.");
			return;
		}
		// Spells switch on their number and skills on 100 plus theirs, so the two numberings do
		// not collide: skill 28 is case 128 and skill 52 is case 152.
		switch (aborting_type.Equals("spell") ? aborting_skillspellnumber : 100 + aborting_skillspellnumber) {
		case 2://LIFEDRAIN: the player who gets the health is chosen, now the monster
			// Returns without recording a use, so abortbutton_showing stays true and the next tile
			// click on a monster finishes the drain.
			QA_script.lifedrain_receiver = target;
			show_playertargets(true, caster, "normal", 99, "foe", false, true, false);
			show_message_short_retainer("Choose the foe whose life goes to " + tname + ".");
			return;
		case 4://HEAL GROUP: the chosen player and those next to it
		case 14://MASS HEAL: the chosen player and those within two steps
			for (int i = 0; i < 6; i++) {
				// Radius 1 for spell 4 and 2 for spell 14. The heal is capped at the missing HP;
				// at level 2 it rolls 9 to 12. It is applied here, so amount stays 0 and the
				// shared heal after the switch is skipped.
				if (calculator.fight_playerdata[i].status.Equals("alive") && calculator.distance_pl_to_pl(i, target) <= (aborting_skillspellnumber == 4 ? 1 : 2)) {
					int heal = Mathf.Min(players[i].plhpmax - players[i].plhp, 3 + 3 * lvl + Random.Range(0, 4));
					players[i].plhp += heal;
					show_hpimpact(heal, "heal", calculator.fight_playerdata[i].posx, calculator.fight_playerdata[i].posy);
					update_playerdisplay(i);
				}
			}
			message = players[caster].playername + " heals the players around " + tname + ".";
			break;
		case 1://REPLENISH: what the roll gives, up to the missing health
			// At level 1 the roll is 8 to 11, capped at the missing HP; the amount is added after
			// the switch only when above 0.
			amount = Mathf.Min(players[target].plhpmax - players[target].plhp, 4 + 4 * lvl + Random.Range(0, 4));
			message = players[caster].playername + " replenishes " + tname + " for " + amount + " health.";
			break;
		case 3://CURE POISON
			tfd.poisonticker = 0;
			message = players[caster].playername + " cures " + tname + " of poison.";
			break;
		case 5://BARRIER
			// Lasts 300 + 100 per level and adds 10 AC per level: level 2 gives 500 and 20 AC.
			fightspellClass barrier = new fightspellClass("BARRIER", caster, "player", target, lvl, 300 + 100 * lvl);
			barrier.spellid = 5;
			barrier.ACboost = 10 * lvl;
			calculator.active_fightspells.Add(barrier);
			message = players[caster].playername + " puts a barrier around " + tname + ".";
			break;
		case 6://RESURRECT
			if (!dead) {
				show_message_short_retainer(tname + " is not dead.");
				return;
			}
			// The player returns on its own tile, so that tile must be free.
			if (!calculator.is_tile_free(tfd.posx, tfd.posy)) {
				show_message_short_retainer("There is no room to bring " + tname + " back.");
				return;
			}
			tfd.status = "alive";
			// 10% of maximum HP per level, at least 1: a maximum of 50 at level 3 gives 15.
			players[target].plhp = Mathf.Max(1, players[target].plhpmax * 10 * lvl / 100);
			// The timer is reset to one move time.
			tfd.playertimer = calculator.movetime(target);
			draw_player(target);
			message = players[caster].playername + " brings " + tname + " back to life!";
			break;
		case 7://REFUEL
			players[target].plsp = Mathf.Min(players[target].plspmax, players[target].plsp + 2 + 2 * lvl);
			message = players[caster].playername + " refuels the mana of " + tname + ".";
			break;
		case 17://HASTE
			calculator.active_fightspells.Add(QA_script.specify_fightspell_from_haste_spell(caster, target, lvl, false));
			message = players[caster].playername + " hastens " + tname + ".";
			break;
		case 49://CURE DEBILITIES
			// Clears stun, cold and bleed; poison is left as it is.
			tfd.stunticker = 0;
			tfd.coldeffect = 0;
			tfd.bleedeffect = 0;
			message = players[caster].playername + " cures the debilities of " + tname + ".";
			break;
		case 128://DUELING TECHNIQUE: the neighbour learns to parry
		case 152://INSPIRATION
			fightspellClass fs = new fightspellClass(skill_ref.skills_data[aborting_skillspellnumber].displayname, caster, "player", target, lvl, 300 + 100 * lvl);
			fs.skillid = aborting_skillspellnumber;
			// Skill 28 gives AC and crit resistance; skill 52 gives speed and paralysis
			// resistance, each scaled by level.
			if (fs.skillid == 28) {
				fs.ACboost = 3 * lvl;
				fs.resboost = 5 * lvl;
				fs.resnames.Add("crit");
			} else {
				fs.speedboost_percent = 5 * lvl;
				fs.resboost = 5 * lvl;
				fs.resnames.Add("paral");
			}
			calculator.active_fightspells.Add(fs);
			message = players[caster].playername + " gives " + tname + " " + fs.displayname + ".";
			break;
		default:
			Debug.LogWarning("no player target effect for " + aborting_type + " " + aborting_skillspellnumber);
			// The reservation is given back and the turn starts again for the same player.
			abort_Btn_clicked();
			return;
		}
		if (amount > 0) {
			players[target].plhp += amount;
			show_hpimpact(amount, "heal", tfd.posx, tfd.posy);
		}
		show_message_short_retainer(message);
		if (aborting_type.Equals("spell")) {
			calculator.record_spelluse_and_record_potential_gain(caster, aborting_skillspellnumber);
		} else {
			calculator.record_skilluse_and_record_potential_gain(caster, aborting_skillspellnumber);
		}
		Music_mgr.play_spell_sound("blessing");
		// The target choice is closed and the flag cleared before fightturn moves to the next
		// turn.
		show_playertargets(false, caster, string.Empty, 0, string.Empty, false, false, false);
		AbortBtn.SetActive(false);
		abortbutton_showing = false;
		update_playerdisplay(target);
		update_playerconditions(target);
		update_fightspelldisplay();
		turncode.fightturn();
	}

	// Gives back the reserved mana, timer and daily use (or cooldown), and returns to the acting player's choice.
	public void abort_Btn_clicked() {
		// Gives back the reserved mana.
		players[playeraborting].plsp = players[playeraborting].plsp + aborting_manacost;
		// Takes the reserved time off the timer, not below 0.
		calculator.fight_playerdata[playeraborting].playertimer = Mathf.Max(0, calculator.fight_playerdata[playeraborting].playertimer - aborting_timecost);
		// A daily action gets its use back; a cooldown action has its tracker lowered by
		// cooldown_turns.
		if (aborting_type.Equals("daily")) {
			players[playeraborting].add_to_tracker(aborting_skillspellnumber, 1);
		} else if (aborting_type.Equals("cooldown")) {
			players[playeraborting].add_to_tracker(aborting_skillspellnumber, -FightCalculator.cooldown_turns);
		}
		// Emptied so a second call finds no type and zero mana and time, and gives nothing back
		// again.
		aborting_type = string.Empty;
		aborting_manacost = 0;
		aborting_timecost = 0;
		update_playerdisplay(playeraborting);
		begin_player_turn(playeraborting);
	}

	/// <summary>
	/// Level 0 gives 100, level 1 gives 150 and level 2 gives 200 percent of the mana cost.
	/// </summary>
	public int overclock_manacost_modifier(int ol) {
		return 100 + 50 * ol;
	}

	/// <summary>
	/// Level 3 gives 70 percent; from level 8 on the floor of 20 holds.
	/// </summary>
	public int overclock_timing_modifier(int ol) {
		return Mathf.Max(20, 100 - 10 * ol);
	}

	/// <summary>
	/// Returns at the first damage spell the player can pay at the raised cost: a cost of 6 at
	/// level 1 needs 9 SP.
	/// </summary>
	public bool any_QAdamagespell_castable_with_overclock_cost(int pl, int ol) {
		for (int i = 0; i < players[pl].plquickactions.Count; i++) {
			quickactionclass qa = players[pl].plquickactions[i];
			if (qa.actiontype.Equals("spell") && spell_ref.spells_data[qa.skillspellnumber].is_this_a_damage_spell
				&& players[pl].plsp >= overclock_manacost_modifier(ol) * spell_ref.manacost_by_level(qa.skillspellnumber, qa.skillspelllevel) / 100) {
				return true;
			}
		}
		return false;
	}

	public bool anyone_attackable() {
		return calculator.monsters_standing() > 0;
	}

	// hp lost by a player (0-5) or an ally (6+); true when it killed
	public bool take_damage_and_show_damagetext_and_vibrate(int pl, int dam, string kind) {
		fightunitClass u;
		bool killed;
		// Players 0-5 lose HP on their Playerclass, allies on their unit at index pl - 6. HP stops
		// at 0, and a unit already at 0 also counts as killed. No death handling is done here.
		if (pl < 6) {
			u = calculator.fight_playerdata[pl];
			players[pl].plhp = Mathf.Max(0, players[pl].plhp - dam);
			killed = players[pl].plhp == 0;
		} else {
			u = calculator.all_allies[pl - 6];
			u.hp = Mathf.Max(0, u.hp - dam);
			killed = u.hp == 0;
		}
		show_hpimpact(dam, kind, u.posx, u.posy);
		return killed;
	}

	public void process_playerdeath(int pl) {
		fightunitClass fd = calculator.fight_playerdata[pl];
		// The ticking effects are cleared so none of them acts on a dead player.
		fd.status = "dead";
		fd.poisonticker = 0;
		fd.bleedeffect = 0;
		fd.coldeffect = 0;
		fd.stunticker = 0;
		players[pl].plhp = 0;
		clear_playervisuals(pl);
		overlay_highlight[pl].SetActive(false);
		update_playerdisplay(pl);
	}

	public void process_defeat() {
		fightoutcome = "defeat";
		show_message_short_retainer("The whole party has fallen.");
		calculator.active_fightspells.Clear();
		SceneMgr.GetComponent<SceneManagement>().return_from_lost_fight();
	}

	// XP and gold to the party, the loot to the inventory's loot view.
	public void declare_victory() {
		fightoutcome = "victory";
		int xp = 0;
		// Starts from the group bonus gold summed in start_fight.
		int gold = fight_bonusgold;
		List<Itemclass> loot = new List<Itemclass>();
		ItemCreator item_creator = DM.GetComponent<ItemCreator>();
		int itemcount = DM.GetComponent<ItemReferencer>().items_data.Count;
		for (int m = 0; m < calculator.all_monsters.Count; m++) {
			monsterclass mc = calculator.all_monsters[m].mc;
			xp += mc.exp;
			// A per-mille chance; when it succeeds the gold is between gold_min and gold_max
			// inclusive.
			if (Random.Range(0, 1000) < mc.chance_anygold_found) {
				gold += Random.Range(mc.gold_min, mc.gold_max + 1);
			}
			// Each roll gets its own per-mille chance; the item is drawn uniformly over all items
			// with a random condition, and insignia are dropped.
			int rolls = Random.Range(mc.loot_mincount, mc.loot_maxcount + 1);
			for (int r = 0; r < rolls; r++) {
				if (Random.Range(0, 1000) < mc.loot_chancebyitem) {
					Itemclass item = item_creator.create_item(Random.Range(0, itemcount), item_creator.conditions[Random.Range(0, item_creator.conditions.Count)], false);
					if (!item.item_class.Equals("insignia")) {
						loot.Add(item);
					}
				}
			}
		}
		int standing = 0;
		for (int i = 0; i < 6; i++) {
			if (calculator.fight_playerdata[i].status.Equals("alive")) {
				standing++;
			}
		}
		// XP is split among standing players only: 300 XP and 4 standing give 75 each, the
		// remainder lost; Max(1) keeps the divisor above 0 when none stand.
		int share = xp / Mathf.Max(1, standing);
		Partyclass party = DM.GetComponent<Gamedata>().party_data;
		for (int i = 0; i < 6; i++) {
			fightunitClass fd = calculator.fight_playerdata[i];
			if (!fd.status.Equals("alive")) {
				continue;
			}
			// The counter runs down; the loop allows several level-ups: level 3 with 50 left and a
			// share of 75 reaches -25, counts one level-up and adds 1000 * 4, leaving 3975.
			players[i].plexpfornextlevel -= share;
			while (players[i].plexpfornextlevel <= 0) {
				players[i].pllevelups++;
				players[i].plexpfornextlevel += 1000 * (players[i].pllevel + players[i].pllevelups);
			}
			// Dead players get no XP, skill gains or spell proficiency checks.
			for (int s = 0; s < fd.skillgains.Count; s++) {
				players[i].increase_skilllevel(fd.skillgains[s], 1);
			}
			for (int s = 0; s < fd.spells_used.Count; s++) {
				party.check_for_spell_prof_although_unknown(fd.spells_used[s]);
			}
		}
		// The gold is added to the party here and also passed to the loot handover.
		party.partygold += gold;
		calculator.active_fightspells.Clear();
		show_message_short_retainer("Victory! Each standing player gains " + share + " XP. The party finds " + gold + " gold and " + loot.Count + " items.");
		SceneMgr.GetComponent<InventoryScreenHandler>().hand_over_loot(loot, gold, new List<Int2>());
		SceneMgr.GetComponent<SceneManagement>().go_to_inventory(false, true, false);
	}

	// One hit on a monster by a player (actor 0-5) or an ally (6+), by the rules damagetoplayer uses; true when it killed.
	public bool damagetomonster(damageparametersClass damp) {
		int m = damp.target_id;
		fightunitClass mon = calculator.all_monsters[m];
		monsterclass mc = mon.mc;
		// The fightspell boost is added to each of the three physical armour values.
		int ac = calculator.fscalculator.calc_ACboost_for_monster_from_fightspells(m);
		// Two rolls: the attacker's chance, then the monster's crit resistance; a chance of 20
		// against a resistance of 50 crits 10% of the time.
		bool crit = damp.crit_chance > 0 && Random.Range(0, 100) < damp.crit_chance && Random.Range(0, 100) >= monster_res(m, mc.mon_rescrit, "crit");
		int dam = hit_vs_armour(damp.dam_slice_min, damp.dam_slice_max, mc.AC_slice + ac, crit)
			+ hit_vs_armour(damp.dam_pierce_min, damp.dam_pierce_max, mc.AC_pierce + ac, crit)
			+ hit_vs_armour(damp.dam_bludg_min, damp.dam_bludg_max, mc.AC_bludg + ac, crit)
			+ hit_vs_resist(damp.dam_fire_min, damp.dam_fire_max, monster_res(m, mc.mon_resfire, "fire"))
			+ hit_vs_resist(damp.dam_cold_min, damp.dam_cold_max, monster_res(m, mc.mon_rescold, "cold"))
			+ hit_vs_resist(damp.dam_elec_min, damp.dam_elec_max, monster_res(m, mc.mon_reselec, "elec"))
			+ hit_vs_resist(damp.dam_magic_min, damp.dam_magic_max, monster_res(m, mc.mon_resmagic, "magic"))
			+ hit_vs_resist(damp.dam_drain_min, damp.dam_drain_max, monster_res(m, mc.mon_resdrain, "drain"));
		// A percent boost: 40 against undead turns 20 damage into 28.
		if (mc.is_it_an_undead && damp.undead_boost > 0) {
			dam = dam * (100 + damp.undead_boost) / 100;
		}
		string effects = string.Empty;
		// Applies only when the hit carries cold damage, scaled by cold resistance but not by the
		// cold damage rolled.
		int freeze = damp.dam_cold_max > 0 ? damp.cold_freeze * (100 - monster_res(m, mc.mon_rescold, "cold")) / 100 : 0;
		if (freeze > 0) {
			mon.coldeffect += freeze;
			effects += ", freezing " + mc.thirdpersonname;
		}
		// Poison adds to the ticker and is not part of the HP loss.
		int poison = hit_vs_resist(damp.dam_poison_min, damp.dam_poison_max, monster_res(m, mc.mon_respoison, "poison"));
		if (poison > 0) {
			mon.poisonticker += poison;
			effects += ", poisoning " + mc.thirdpersonname;
		}
		if (damp.cut_chance > 0 && mc.does_it_bleed && Random.Range(0, 100) < damp.cut_chance) {
			// 50 damage at difficulty 2 gives 50 / 27 = 1, and at least 1 always.
			mon.bleedeffect += Mathf.Max(1, dam / (25 + difficulty));
		}
		if (crit) {
			effects += ", critically hitting " + mc.thirdpersonname;
		}
		if (dam > 0 && Random.Range(0, 100) < damp.stun_chance) {
			// Needs damage above 0 and sets rather than adds: a speed of 100 gives at least 100.
			mon.stunticker = Mathf.Max(mon.stunticker, 10000 / Mathf.Max(1, mc.speed));
			mon.stuntype = "stunned";
			effects += ", stunning " + mc.thirdpersonname;
		}
		// The chance is scaled by paralysis resistance; unlike the stun it needs no damage and
		// adds to the ticker.
		if (Random.Range(0, 100) < damp.paralyse_chance * (100 - monster_res(m, mc.mon_resparal, "paral")) / 100) {
			mon.stunticker += damp.paralyse_strength;
			mon.stuntype = "paralysed";
			effects += ", paralysing " + mc.thirdpersonname;
		}
		mon.hp = Mathf.Max(0, mon.hp - dam);
		show_hpimpact(dam, "damage", mon.posx, mon.posy);
		bool killed = mon.hp == 0;
		if (killed) {
			effects += ", killing " + mc.thirdpersonname;
			calculator.remove_a_monster(damp.target_id);
		} else {
			calculator.update_monsterconditions(damp.target_id);
			calculator.update_all_monsterhpbars();
		}
		// Several targets build one message in multipletargetmessage; a single hit prints its own
		// message.
		if (damp.just_short_dam_message) {
			multipletargetmessage += " " + mc.sentencename + " (for " + dam + ")" + effects;
		} else {
			string attacker;
			if (damp.actor_id < 6) {
				attacker = players[damp.actor_id].playername;
			} else {
				attacker = calculator.all_allies[damp.actor_id - 6].mc.bigsentencename + " ally";
			}
			show_message_short_retainer(attacker + " " + damp.verb_for_fightmessage + " " + mc.sentencename + " for " + dam + " points of damage" + effects + ".");
		}
		return killed;
	}

	int hit_vs_armour(int min, int max, int ac, bool crit) {
		// A kind whose maximum is below 1 adds nothing.
		if (max < 1) {
			return 0;
		}
		float acf = Mathf.Max(0, ac);
		int raw = Random.Range(min, max + 1);
		if (crit) {
			// A crit ignores the roll and deals 100% to 200% of the maximum, with armour halved: a
			// maximum of 8 and a roll of 5 give 12.
			raw = max * (Random.Range(0, 11) + 10) / 10;
			acf /= 2f;
		}
		// Armour subtracts a tenth of itself and then scales by 0.95 per 10 points: raw 10 against
		// AC 20 gives (10 - 2) * 0.9025, so 7.
		return Mathf.Max(0, (int)((raw - 0.1f * acf) * Mathf.Pow(0.95f, acf / 10f)));
	}

	// a resistance of the monster after the fightspells on it, at most 100
	int monster_res(int mid, int res, string resname) {
		return Mathf.Min(100, res + calculator.fscalculator.calc_resboost_for_monster_from_fightspells(mid, resname));
	}

	int hit_vs_resist(int min, int max, int res) {
		if (max < 1) {
			return 0;
		}
		// Resistance 30 turns a roll of 10 into 7, and 100 gives 0; a negative resistance raises
		// the damage.
		return Mathf.Max(0, Random.Range(min, max + 1) * (100 - res) / 100);
	}
}
