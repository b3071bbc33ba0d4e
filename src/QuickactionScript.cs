/*
 * Carries out the party's fight spells and skills on the shared fight state held by
 * FightCalculator and shown through FightSceneManagement, both fetched in initiate_my_stuff, which
 * must run before any other call. Effects with a duration become fightspellClass entries in
 * calculator.active_fightspells, with durations given as moves(n), that is 100 times n; the
 * specify_ methods only build such an entry and leave adding it to the caller. Area damage goes
 * through damage_monsters_around and act_on_monsters_near, which fill fsm.multipletargetmessage
 * and report whether no monster is left standing. Targeted actions are keyed by spell id, or 100
 * plus the skill id.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

// What the quick action spells and skills do once chosen. Skills take forced: an effect set off by something else, not counted as a use.
public class QuickactionScript : MonoBehaviour {
	/// <summary>
	/// Both are set in initiate_my_stuff; every method here reads one or both of them.
	/// </summary>
	FightSceneManagement fsm;
	FightCalculator calculator;

	public void initiate_my_stuff() {
		fsm = GetComponent<FightSceneManagement>();
		calculator = GetComponent<FightCalculator>();
	}

	/// <summary>
	/// moves(3) is 300, moves(20) is 2000.
	/// </summary>
	int moves(int n) {
		return 100 * n;
	}

	string name_of(int pl) {
		return fsm.players[pl].playername;
	}

	fightspellClass new_fightspell(string name, int caster, string group, int target, int lvl, int dur, int spellid, int skillid) {
		fightspellClass fs = new fightspellClass(name, caster, group, target, lvl, dur);
		fs.spellid = spellid;
		fs.skillid = skillid;
		return fs;
	}

	fightspellClass res_fightspell(string name, int spellid, int caster, int target, int lvl, bool groupwide, params string[] resnames) {
		// A level 2 cast lasts moves(5), 500, and raises each named resistance by 30; groupwide
		// covers the group "players", else the single player target.
		fightspellClass fs = new_fightspell(name, caster, groupwide ? "players" : "player", target, lvl, moves(3 + lvl), spellid, -1);
		fs.resboost = 10 + 10 * lvl;
		fs.resnames.AddRange(resnames);
		return fs;
	}

	// a buff of a skill on its user
	fightspellClass self_buff(string name, int pl, int skillid, int lvl, int dur, bool forced) {
		fightspellClass fs = new_fightspell(name, pl, "player", pl, lvl, dur, -1, skillid);
		// The entry is added before the callers set its boosts on the returned object; a forced
		// effect is not recorded as a use.
		calculator.active_fightspells.Add(fs);
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, skillid);
		}
		return fs;
	}

	// the caster's overclock charge is spent on this damage: the level it had, 0 without
	int spend_overclock(int pl) {
		// The level is read before the loop removes the caster's skill 35 entries; the loop runs
		// backward so RemoveAt skips no entry.
		int ol = calculator.fscalculator.active_overclock_level(pl);
		for (int i = calculator.active_fightspells.Count - 1; i > -1; i--) {
			if (calculator.active_fightspells[i].skillid == 35 && calculator.active_fightspells[i].casterID == pl) {
				calculator.active_fightspells.RemoveAt(i);
			}
		}
		return ol;
	}

	// Hits each standing monster within range of the caster; the message names them all. True when the last monster fell.
	bool damage_monsters_around(int pl, int range, string element, int dmin, int dmax, int undeadboost, string text) {
		int ol = spend_overclock(pl);
		damageparametersClass damp = new damageparametersClass();
		damp.actor_id = pl;
		damp.just_short_dam_message = true;
		damp.undead_boost = undeadboost;
		// Each overclock level adds half the base: dmin 3 at level 1 gives 3 * 150 / 100 = 4 after
		// integer division, dmax 5 at level 2 gives 10.
		int lo = dmin * (100 + 50 * ol) / 100;
		int hi = dmax * (100 + 50 * ol) / 100;
		// Any element besides bludg and fire, such as "magic", becomes magic damage.
		switch (element) {
		case "bludg": damp.dam_bludg_min = lo; damp.dam_bludg_max = hi; break;
		case "fire": damp.dam_fire_min = lo; damp.dam_fire_max = hi; break;
		default: damp.dam_magic_min = lo; damp.dam_magic_max = hi; break;
		}
		fightunitClass me = calculator.fight_playerdata[pl];
		// Centred on the caster; key -1 makes afflict add nothing besides the hit.
		return act_on_monsters_near(pl, me.posx, me.posy, range, damp, -1, 0, text);
	}

	// Each standing monster within reach of x,y takes the hit (if any) and what the quick action (key) does besides; the message names them all. True when the last monster fell.
	bool act_on_monsters_near(int pl, int x, int y, int reach, damageparametersClass damp, int key, int lvl, string text) {
		// Cleared first, since each monster in reach is appended to it, separated by semicolons.
		fsm.multipletargetmessage = string.Empty;
		for (int m = 0; m < calculator.all_monsters.Count; m++) {
			fightunitClass mon = calculator.all_monsters[m];
			// Reach is counted in orthogonal steps: with reach 2 a monster at offset (1, 1) is in
			// reach, one at (2, 1) is not.
			if (!mon.status.Equals("alive") || Mathf.Abs(mon.posx - x) + Mathf.Abs(mon.posy - y) > reach) {
				continue;
			}
			if (!fsm.multipletargetmessage.Equals(string.Empty)) {
				fsm.multipletargetmessage += ";";
			}
			// Health before the hit, so hp - mon.hp below is the damage dealt, which afflict needs
			// for the drains.
			int hp = mon.hp;
			if (damp != null) {
				damp.target_id = m;
				fsm.damagetomonster(damp);
			} else {
				// Without a hit, the monster's name is written here instead.
				fsm.multipletargetmessage += " " + mon.mc.sentencename;
			}
			fsm.multipletargetmessage += afflict(key, pl, lvl, m, hp - mon.hp);
		}
		if (fsm.multipletargetmessage.Equals(string.Empty)) {
			fsm.show_message_short_retainer(text + ", but no foe is in reach.");
		} else {
			fsm.show_message_short_retainer(text + ", hitting" + fsm.multipletargetmessage + ".");
		}
		// The fight-won test that callers pass on.
		return calculator.monsters_standing() == 0;
	}

	void summon_ally(int pl, int montype, string text) {
		// The ally takes the first free tile in the list; with none, nothing is summoned and only
		// a message is shown.
		List<Int2> free = calculator.free_neighbor_tiles_player(pl);
		if (free.Count == 0) {
			fsm.show_message_short_retainer("There is no room next to " + name_of(pl) + " for an ally.");
			return;
		}
		calculator.add_ally(fsm.mon_ref.monstertypes[montype], free[0].x, free[0].y);
		fsm.show_message_short_retainer(text);
		fsm.Music_mgr.play_spell_sound("teleport");
	}

	////////////////// spells ///////////////////////////

	public void execute_ignite_spell(int pl, int lvl) {
		// Nothing is hit now; the entry goes on the monsters side with no single target (-1) and
		// lasts moves(1).
		calculator.active_fightspells.Add(new_fightspell("IGNITE", pl, "monsters", -1, lvl, moves(1), 19, -1));
		calculator.record_spelluse_and_record_potential_gain(pl, 19);
		fsm.show_message_short_retainer(name_of(pl) + " lays a fire bomb that will go off soon!");
		fsm.update_fightspelldisplay();
	}

	public void execute_holysmite_spell(int pl, int lvl) {
		calculator.active_fightspells.Add(new_fightspell("HOLY SMITE", pl, "monsters", -1, lvl, moves(2), 21, -1));
		calculator.record_spelluse_and_record_potential_gain(pl, 21);
		fsm.show_message_short_retainer(name_of(pl) + " calls down a holy smite!");
	}

	// A time bomb that runs out goes off around its caster; true when the last monster fell.
	public bool explode_bomb(fightspellClass fs) {
		// A bomb whose caster is no longer alive does nothing and returns false.
		if (!calculator.fight_playerdata[fs.casterID].status.Equals("alive")) {
			return false;
		}
		fsm.Music_mgr.play_spell_sound("explode");
		if (fs.spellid == 19) {
			// A level 2 fire bomb deals 7 to 14 fire damage within 2 steps; any spell id other
			// than 19 is taken as the holy smite, with undead boost 100.
			return damage_monsters_around(fs.casterID, 2, "fire", 3 + 2 * fs.level, 6 + 4 * fs.level, 0, "The fire bomb of " + name_of(fs.casterID) + " explodes");
		}
		return damage_monsters_around(fs.casterID, 3, "magic", 2 + 2 * fs.level, 5 + 3 * fs.level, 100, "The holy smite of " + name_of(fs.casterID) + " strikes");
	}

	public void execute_magicrupture_spell(int pl, int lvl) {
		// Every monster in the list loses 5 sp per level, not below 0, whatever its status; a
		// level 3 rupture takes 15.
		for (int m = 0; m < calculator.all_monsters.Count; m++) {
			calculator.all_monsters[m].sp = Mathf.Max(0, calculator.all_monsters[m].sp - 5 * lvl);
		}
		calculator.record_spelluse_and_record_potential_gain(pl, 34);
		fsm.Music_mgr.play_spell_sound("explode");
		damage_monsters_around(pl, 99, "magic", 2 * lvl, 4 * lvl, 0, name_of(pl) + " ruptures the magic of the foes");
	}

	public void execute_massparalyse_spell(int pl, int lvl) {
		int hit = 0;
		for (int m = 0; m < calculator.all_monsters.Count; m++) {
			fightunitClass mon = calculator.all_monsters[m];
			// The percent chance is 40 + 10 * lvl scaled by what the monster doesn't resist: level
			// 2 against resparal 50 gives 60 * 50 / 100 = 30.
			if (mon.status.Equals("alive") && Random.Range(0, 100) < (40 + 10 * lvl) * (100 - mon.mc.mon_resparal) / 100) {
				// Paralysis adds to any time left: level 3 adds moves(2), 200, since 3 / 2 is 1.
				mon.stunticker += moves(1 + lvl / 2);
				mon.stuntype = "paralysed";
				calculator.update_monsterconditions(m);
				hit++;
			}
		}
		calculator.record_spelluse_and_record_potential_gain(pl, 35);
		fsm.show_message_short_retainer(name_of(pl) + " paralyses " + hit + " foes.");
	}

	public bool execute_tremor_spell(int pl, int lvl) {
		calculator.record_spelluse_and_record_potential_gain(pl, 43);
		fsm.Music_mgr.play_spell_sound("explode");
		return damage_monsters_around(pl, 2, "bludg", 3 + 2 * lvl, 6 + 4 * lvl, 0, name_of(pl) + " makes the earth tremble");
	}

	public void execute_summongolem_spell(int pl, int lvl) {
		calculator.record_spelluse_and_record_potential_gain(pl, 44);
		summon_ally(pl, 37, name_of(pl) + " summons a stone golem!");
	}

	public void execute_healingaura_spell(int pl, int lvl) {
		fightunitClass me = calculator.fight_playerdata[pl];
		// Party slots 0 to 5: each alive one within 3 orthogonal steps of the caster is healed,
		// the caster included.
		for (int i = 0; i < 6; i++) {
			fightunitClass fd = calculator.fight_playerdata[i];
			if (fd.status.Equals("alive") && Mathf.Abs(fd.posx - me.posx) + Mathf.Abs(fd.posy - me.posy) <= 3) {
				// Random.Range with ints excludes 4, so level 2 heals 6 to 9, and health is capped
				// at plhpmax.
				int heal = 3 * lvl + Random.Range(0, 4);
				fsm.players[i].plhp = Mathf.Min(fsm.players[i].plhpmax, fsm.players[i].plhp + heal);
				fsm.show_hpimpact(heal, "heal", fd.posx, fd.posy);
				fsm.update_playerdisplay(i);
			}
		}
		calculator.record_spelluse_and_record_potential_gain(pl, 47);
		fsm.show_message_short_retainer(name_of(pl) + " spreads a healing aura.");
	}

	// takes away every effect an enemy cast
	public void execute_dispel_spell(int pl, int lvl) {
		int gone = 0;
		// Enemy effects are those with a negative casterID; going backward keeps the indices valid
		// while entries are removed.
		for (int i = calculator.active_fightspells.Count - 1; i > -1; i--) {
			if (calculator.active_fightspells[i].casterID < 0) {
				fsm.remove_fightspell(i);
				gone++;
			}
		}
		calculator.record_spelluse_and_record_potential_gain(pl, 57);
		fsm.update_fightspelldisplay();
		fsm.show_message_short_retainer(name_of(pl) + " dispels " + gone + " enemy effects.");
	}

	public void execute_summondemon_spell(int pl, int lvl) {
		calculator.record_spelluse_and_record_potential_gain(pl, 62);
		summon_ally(pl, 133, name_of(pl) + " summons a demon!");
	}

	public fightspellClass specify_fightspell_from_resfire_spell(int caster, int target, int lvl, bool groupwide) {
		return res_fightspell("RESIST FIRE", 20, caster, target, lvl, groupwide, "fire");
	}

	public fightspellClass specify_fightspell_from_resevil_spell(int caster, int target, int lvl, bool groupwide) {
		return res_fightspell("RESIST EVIL", 23, caster, target, lvl, groupwide, "drain", "magic");
	}

	public fightspellClass specify_fightspell_from_rescold_spell(int caster, int target, int lvl, bool groupwide) {
		return res_fightspell("RESIST COLD", 25, caster, target, lvl, groupwide, "cold");
	}

	public fightspellClass specify_fightspell_from_respoison_spell(int caster, int target, int lvl, bool groupwide) {
		return res_fightspell("RESIST POISON", 29, caster, target, lvl, groupwide, "poison");
	}

	public fightspellClass specify_fightspell_from_resmagic_spell(int caster, int target, int lvl, bool groupwide) {
		return res_fightspell("RESIST MAGIC", 33, caster, target, lvl, groupwide, "magic");
	}

	public fightspellClass specify_fightspell_from_reselec_spell(int caster, int target, int lvl, bool groupwide) {
		return res_fightspell("RESIST LIGHTNING", 40, caster, target, lvl, groupwide, "elec");
	}

	// groupwide: all the monsters, else monster target
	public fightspellClass specify_fightspell_from_slow_spell(int caster, int target, int lvl, bool groupwide) {
		// Level 2: speed down 20 percent for moves(4), 400.
		fightspellClass fs = new_fightspell("SLOW", caster, groupwide ? "monsters" : "monster", target, lvl, moves(2 + lvl), 53, -1);
		fs.speedboost_percent = -10 - 5 * lvl;
		return fs;
	}

	// groupwide: the party, else player target
	public fightspellClass specify_fightspell_from_haste_spell(int caster, int target, int lvl, bool groupwide) {
		fightspellClass fs = new_fightspell("HASTE", caster, groupwide ? "players" : "player", target, lvl, moves(2 + lvl), 17, -1);
		fs.speedboost_percent = 10 + 5 * lvl;
		return fs;
	}

	////////////////// skills ///////////////////////////

	public void execute_taunt_skill(int pl, int lvl, bool forced) {
		// Unlike self_buff, the entry goes on the monsters side, with no single target.
		calculator.active_fightspells.Add(new_fightspell("TAUNT", pl, "monsters", -1, lvl, moves(2 + lvl), -1, 16));
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 16);
		}
		fsm.show_message_short_retainer(name_of(pl) + " taunts the foes!");
	}

	public void execute_harden_up_skill(int pl, int lvl, bool forced) {
		fightspellClass buff = self_buff("HARDEN UP", pl, 20, lvl, moves(2 + lvl), forced);
		// The boost is set after self_buff has added the entry: level 2 gives AC +10.
		buff.ACboost = 5 * lvl;
		fsm.show_message_short_retainer(name_of(pl) + " hardens up!");
	}

	public void execute_tank_stance_skill(int pl, int lvl, bool forced) {
		fightspellClass buff = self_buff("TANK STANCE", pl, 33, lvl, moves(3 + lvl), forced);
		buff.ACboost = 8 * lvl;
		// Level 2 tank stance: AC +16 for moves(5), paid for with a flat 20 percent less speed.
		buff.speedboost_percent = -20;
		fsm.show_message_short_retainer(name_of(pl) + " takes a tank stance.");
	}

	public void execute_weaponswap_skill(int pl, int lvl, bool forced) {
		Playerclass p = fsm.players[pl];
		// Slots 3 and 5 trade their items.
		anon.Itemclass held = p.playerequipment[3];
		p.playerequipment[3] = p.playerequipment[5];
		p.playerequipment[5] = held;
		Gamedata game_data = fsm.DM.GetComponent<Gamedata>();
		// Stats are recalculated after the swap so the real values follow the new weapon; the
		// second argument is true once quest 60 is fulfilled or rewarded.
		game_data.calculate_playerstats(pl, game_data.party_data.what_is_queststatus(60).Equals("fulfilled") || game_data.party_data.what_is_queststatus(60).Equals("rewarded"));
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 36);
		}
		fsm.show_message_short_retainer(name_of(pl) + " swaps weapons and now wields the " + p.playerequipment[3].itemname + ".");
	}

	public void execute_minor_undead_skill(int pl, int lvl, bool forced) {
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 67);
		}
		summon_ally(pl, 4, name_of(pl) + " raises a skeleton!");
	}

	public void execute_major_undead_skill(int pl, int lvl, bool forced) {
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 68);
		}
		summon_ally(pl, 5, name_of(pl) + " raises a skeleton warrior!");
	}

	public void execute_rage_skill(int pl, int lvl, bool forced) {
		fightspellClass buff = self_buff("RAGE", pl, 12, lvl, moves(3 + lvl), forced);
		// Level 2 rage: speed +20 percent for moves(5), at the cost of AC -5.
		buff.speedboost_percent = 10 * lvl;
		buff.ACboost = -5;
		fsm.show_message_short_retainer(name_of(pl) + " flies into a rage!");
	}

	public void execute_determination_skill(int pl, int lvl, bool forced) {
		fightspellClass buff = self_buff("DETERMINATION", pl, 13, lvl, moves(2 + lvl), forced);
		// Level 3: crit and paral resistance +30.
		buff.resboost = 10 * lvl;
		buff.resnames.AddRange(new string[] { "crit", "paral" });
		fsm.show_message_short_retainer(name_of(pl) + " is determined to win.");
	}

	public void execute_divine_favour_skill(int pl, int lvl, bool forced) {
		// The party-wide entry has no single target (-1); level 2 adds 10 to magic and drain
		// resistance for moves(5).
		fightspellClass fs = new_fightspell("DIVINE FAVOUR", pl, "players", -1, lvl, moves(3 + lvl), -1, 17);
		fs.resboost = 5 * lvl;
		fs.resnames.AddRange(new string[] { "magic", "drain" });
		calculator.active_fightspells.Add(fs);
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 17);
		}
		fsm.show_message_short_retainer(name_of(pl) + " gains the party divine favour.");
	}

	// hits the adjacent foes and pushes those left standing one step away
	public bool execute_repulsion_skill(int pl, int lvl, bool forced) {
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 19);
		}
		// Damage comes first, so foes it kills are not pushed.
		bool won = damage_monsters_around(pl, 1, "bludg", 2 + 2 * lvl, 4 + 3 * lvl, 0, name_of(pl) + " repulses the foes");
		fightunitClass me = calculator.fight_playerdata[pl];
		for (int m = 0; m < calculator.all_monsters.Count; m++) {
			fightunitClass mon = calculator.all_monsters[m];
			// The tile one step further along the line from the player; only monsters exactly one
			// orthogonal step away and still alive are pushed, and only onto a free tile.
			int nx = mon.posx + (mon.posx - me.posx);
			int ny = mon.posy + (mon.posy - me.posy);
			if (mon.status.Equals("alive") && Mathf.Abs(mon.posx - me.posx) + Mathf.Abs(mon.posy - me.posy) == 1 && calculator.is_tile_free(nx, ny)) {
				fsm.move_monster_to(m, nx, ny);
			}
		}
		return won;
	}

	// mana for the caster's own blood; less where the map holds mana back
	public void execute_dark_channeling_skill(int pl, int lvl, bool forced) {
		Playerclass p = fsm.players[pl];
		// Level 3: 9 mana, halved to 4 where sp regeneration is off, then cut to the missing mana,
		// so a caster 2 short gains 2.
		int gain = 3 * lvl;
		if (!fsm.sp_regen_allowed) {
			gain = Mathf.Max(1, gain / 2);
		}
		gain = Mathf.Min(gain, p.plspmax - p.plsp);
		p.plsp += gain;
		// Costs lvl health but never drops the caster below 1.
		p.plhp = Mathf.Max(1, p.plhp - lvl);
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 21);
		}
		fsm.update_playerdisplay(pl);
		fsm.show_message_short_retainer(name_of(pl) + " channels " + gain + " mana from the dark.");
	}

	public void execute_holychant_skill(int pl, int lvl, bool forced) {
		fightspellClass fs = new_fightspell("HOLY CHANT", pl, "players", -1, lvl, moves(3 + lvl), -1, 25);
		fs.ACboost = 2 * lvl;
		fs.resboost = 5 * lvl;
		fs.resnames.Add("drain");
		calculator.active_fightspells.Add(fs);
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 25);
		}
		fsm.show_message_short_retainer(name_of(pl) + " starts a holy chant.");
	}

	public void execute_flamearrows_skill(int pl, int lvl, bool forced) {
		self_buff("FLAMING ARROWS", pl, 41, lvl, moves(3 + lvl), forced);
		fsm.show_message_short_retainer(name_of(pl) + " sets the ammunition on fire.");
	}

	public void execute_spiritarrows_skill(int pl, int lvl, bool forced) {
		self_buff("SPIRIT ARROWS", pl, 43, lvl, moves(3 + lvl), forced);
		fsm.show_message_short_retainer(name_of(pl) + " invokes the elven spirits for the arrows.");
	}

	public void execute_poisonboost_skill(int pl, int lvl, bool forced) {
		self_buff("POISON BOOST", pl, 38, lvl, moves(3 + lvl), forced);
		fsm.show_message_short_retainer(name_of(pl) + " poisons the weapon.");
	}

	// a charge that makes the next damage spell dearer, quicker and stronger
	public void execute_overclock_skill(int pl, int lvl, bool forced) {
		// Lasts moves(20); spend_overclock removes it when a damage spell uses the charge.
		self_buff("OVERCLOCK", pl, 35, lvl, moves(20), forced);
		fsm.show_message_short_retainer(name_of(pl) + " overclocks the mana.");
	}

	public void execute_nature_ally_skill(int pl, int lvl, bool forced) {
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 53);
		}
		summon_ally(pl, 0, "A wolf comes to help " + name_of(pl) + "!");
	}

	public void execute_summon_dragon_skill(int pl, int lvl, bool forced) {
		if (!forced) {
			calculator.record_skilluse_and_record_potential_gain(pl, 54);
		}
		summon_ally(pl, 24, name_of(pl) + " summons a young dragon!");
	}

	////////////////// targeted quick actions (key: spell id, or 100 + skill id) ///////////////////////////

	public int lifedrain_receiver; //the player LIFEDRAIN heals, chosen before its foe

	// The reserved spell or skill on the chosen tile: a monster, a player to curse, the centre of an area or the place to go. True when the last monster fell.
	public bool execute_targeted_quickaction(int pl, string type, int id, int lvl, int x, int y) {
		// Spells keep their id as key, skills get 100 added, so skill 14 is key 114.
		int key = type.Equals("spell") ? id : 100 + id;
		string text = key < 100 ? name_of(pl) + " casts " + fsm.spell_ref.spells_data[id].displayname : name_of(pl) + " uses " + fsm.skill_ref.skills_data[id].displayname;
		fightunitClass me = calculator.fight_playerdata[pl];
		switch (key) {
		case 114://SHADOW SHIFT to the chosen tile
			fsm.move_player_to(pl, x, y);
			fsm.show_message_short_retainer(name_of(pl) + " shifts through the shadows.");
			fsm.Music_mgr.play_spell_sound("teleport");
			return false;
		case 122://NIMBLE: a sprint in the chosen direction, a step more for each level
			int dx = x - me.posx;
			int dy = y - me.posy;
			int steps = 0;
			// Each step moves by the offset from the player to the chosen tile, at most 1 + lvl
			// times, and stops at the first tile that isn't free.
			while (steps < 1 + lvl && calculator.is_tile_free(me.posx + dx, me.posy + dy)) {
				fsm.move_player_to(pl, me.posx + dx, me.posy + dy);
				steps++;
			}
			fsm.show_message_short_retainer(name_of(pl) + " sprints " + steps + " steps.");
			return false;
		case 145://DECOY on the chosen tile, sturdier with the level
			// add_ally returns the index of the new ally in all_allies; level 2 raises its max
			// health by 10 and fills it.
			fightunitClass decoy = calculator.all_allies[calculator.add_ally(fsm.mon_ref.monstertypes[21], x, y)];
			decoy.hpmax += 5 * lvl;
			decoy.hp = decoy.hpmax;
			fsm.show_message_short_retainer(name_of(pl) + " sets up a decoy.");
			return false;
		case 150://CURSE on a player
			int victim = calculator.player_at(x, y);
			// Only a player with no monster on the tile is cursed here; otherwise control leaves
			// the switch and the monster path below lays the curse through afflict, with reach 0.
			if (calculator.monster_at(x, y) < 0 && victim > -1) {
				calculator.active_fightspells.Add(debuff(key, pl, lvl, "player", victim));
				fsm.show_message_short_retainer(name_of(pl) + " curses " + name_of(victim) + ".");
				return false;
			}
			break;
		}
		int ol = 0;
		// Only spells flagged as damage spells spend the overclock charge; skills never do.
		if (key < 100 && fsm.spell_ref.spells_data[key].is_this_a_damage_spell) {
			ol = spend_overclock(pl); //each overclock level counts as a level more
		}
		// The overclock raises only the hit's level: a level 2 bolt with overclock 1 hits as level
		// 3, while afflict still gets lvl.
		damageparametersClass damp = hit_of(key, pl, lvl + ol);
		// Skills sound as a physical hit; spells play the explosion when they deal damage, else
		// the blessing sound.
		if (key > 100) {
			fsm.Music_mgr.play_physical_hit_sound();
		} else {
			fsm.Music_mgr.play_spell_sound(damp != null ? "explode" : "blessing");
		}
		// Centred on the chosen tile, not on the caster.
		return act_on_monsters_near(pl, x, y, reach_of(key), damp, key, lvl, text);
	}

	// the steps around the chosen tile a targeted quick action reaches; 0 is the target alone
	int reach_of(int key) {
		switch (key) {
		case 8: case 26: case 42: case 52: case 144: //HOTSPOT, PLAGUE CLOUD, MINOR QUAKE, GROUP SNARE, WIDE SHOT
			return 1;
		case 16: case 38: case 51: case 66: //METEOR, WEAKEN, MASS SNARE, ICE STORM
			return 2;
		}
		return 0;
	}

	// The hit of a targeted damage spell or skill at its level; null for one that does no damage.
	damageparametersClass hit_of(int key, int pl, int lvl) {
		damageparametersClass d = new damageparametersClass();
		d.actor_id = pl;
		d.just_short_dam_message = true;
		Playerclass p = fsm.players[pl];
		switch (key) {
		// LIFEDRAIN and DRAIN deal the same drain damage; afflict decides who is healed.
		case 2: case 61: d.dam_drain_min = 2 + 2 * lvl; d.dam_drain_max = 5 + 3 * lvl; break; //LIFEDRAIN, DRAIN
		case 8: d.dam_fire_min = 3 + 2 * lvl; d.dam_fire_max = 6 + 4 * lvl; break; //HOTSPOT
		case 9: d.dam_pierce_min = 1; d.dam_pierce_max = 2 + lvl; d.dam_poison_min = 2 + lvl; d.dam_poison_max = 4 + 2 * lvl; break; //POISON DART
		case 12: d.dam_magic_min = 3 + 2 * lvl; d.dam_magic_max = 6 + 3 * lvl; break; //HOMING
		case 16: d.dam_bludg_min = 4 + 3 * lvl; d.dam_bludg_max = 8 + 5 * lvl; d.dam_fire_min = 2 + lvl; d.dam_fire_max = 4 + 2 * lvl; break; //METEOR
		case 22: d.dam_elec_min = 4 + 3 * lvl; d.dam_elec_max = 8 + 5 * lvl; break; //LIGHTNING STRIKE
		case 24: d.dam_drain_min = 3 + 3 * lvl; d.dam_drain_max = 6 + 6 * lvl; break; //NECROTIC TROIKA: three bolts on one foe
		case 26: d.dam_poison_min = 3 + 2 * lvl; d.dam_poison_max = 6 + 3 * lvl; break; //PLAGUE CLOUD
		case 42: d.dam_bludg_min = 3 + 2 * lvl; d.dam_bludg_max = 7 + 3 * lvl; d.stun_chance = 20; break; //MINOR QUAKE
		case 66: d.dam_cold_min = 3 + 2 * lvl; d.dam_cold_max = 6 + 3 * lvl; d.cold_freeze = 10 + 5 * lvl; break; //ICE STORM
		case 118: d.dam_magic_min = 5 + 3 * lvl; d.dam_magic_max = 10 + 5 * lvl; d.undead_boost = 100; break; //EXORCISE
		case 126: d.dam_bludg_min = 2 + 2 * lvl; d.dam_bludg_max = 4 + 3 * lvl; d.stun_chance = 30 + 10 * lvl; break; //SHIELD BASH
		case 127: d.dam_bludg_min = 1 + lvl; d.dam_bludg_max = 3 + 2 * lvl; break; //SHOULDER BASH
		// BACK STAB scales with the weapon: pldam_max 10 at level 2 gives up to 10 * 6 / 2 = 30,
		// with crit chance raised by 10 per level.
		case 142: d.dam_slice_min = 2 * p.pldam_min; d.dam_slice_max = p.pldam_max * (4 + lvl) / 2; d.crit_chance = p.plrealcrit + 10 * lvl; break; //BACK STAB
		case 144: d.dam_pierce_min = p.pldam_min; d.dam_pierce_max = p.pldam_max; break; //WIDE SHOT
		case 149: d.dam_pierce_min = p.pldam_min + lvl; d.dam_pierce_max = p.pldam_max + lvl; d.stun_chance = 10 * lvl; break; //KNIGHTS BASH point blank
		// Keys without a hit, like STUN or WEAKEN, return null, so act_on_monsters_near only names
		// the monsters and afflict does the work.
		default: return null;
		}
		return d;
	}

	// What a targeted quick action does to a monster besides its hit (dealt: the health the hit took); the words for the message.
	string afflict(int key, int pl, int lvl, int m, int dealt) {
		fightunitClass mon = calculator.all_monsters[m];
		// This branch runs before the alive check, so a killing blow still heals; dealt is the
		// health the monster lost.
		if (key == 2 || key == 61) { //LIFEDRAIN gives all to the chosen player, DRAIN half to the caster
			int receiver = key == 2 ? lifedrain_receiver : pl;
			Playerclass p = fsm.players[receiver];
			// The heal is capped at the receiver's missing health; DRAIN dealing 7 gives at most
			// 3.
			int heal = Mathf.Min(p.plhpmax - p.plhp, key == 2 ? dealt : dealt / 2);
			p.plhp += heal;
			fsm.update_playerdisplay(receiver);
			return ", giving " + heal + " health to " + p.playername;
		}
		if (!mon.status.Equals("alive")) {
			return string.Empty;
		}
		switch (key) {
		case 11: case 15: case 148: //STUN TARGET, STUN, KNIGHT'S GRIP holds the foe
			// KNIGHT'S GRIP alone can be resisted, with mon_resparal as the percent chance.
			if (key == 148 && Random.Range(0, 100) < mon.mc.mon_resparal) {
				return " (resists)";
			}
			// The longer of the current and the new hold is kept: at level 3 STUN TARGET (11)
			// gives moves(2), 200, the other two moves(4), 400.
			mon.stunticker = Mathf.Max(mon.stunticker, moves(key == 11 ? 1 + lvl / 2 : 1 + lvl));
			mon.stuntype = key == 148 ? "paralysed" : "stunned";
			calculator.update_monsterconditions(m);
			return " (" + mon.stuntype + ")";
		case 127: //SHOULDER BASH pushes one step away
			fightunitClass me = calculator.fight_playerdata[pl];
			// The tile one step past the monster on the line from the player.
			if (calculator.is_tile_free(2 * mon.posx - me.posx, 2 * mon.posy - me.posy)) {
				fsm.move_monster_to(m, 2 * mon.posx - me.posx, 2 * mon.posy - me.posy);
				return ", pushing " + mon.mc.thirdpersonname + " back";
			}
			return string.Empty;
		case 38: case 39: case 51: case 52: case 58: case 131: case 150: //WEAKEN, CORROSION, MASS SNARE, GROUP SNARE, FEAR, NO ESCAPE, CURSE
			fightspellClass fs = debuff(key, pl, lvl, "monster", m);
			calculator.active_fightspells.Add(fs);
			return " (" + fs.displayname + ")";
		}
		return string.Empty;
	}

	// the debuff a targeted quick action lays on a monster (CURSE also on a player)
	fightspellClass debuff(int key, int pl, int lvl, string group, int target) {
		fightspellClass fs;
		// Spell keys name the entry after the spell and set spellid; skill keys take off 100 for
		// the skill id.
		if (key < 100) {
			fs = new_fightspell(fsm.spell_ref.spells_data[key].displayname, pl, group, target, lvl, moves(2 + lvl), key, -1);
		} else {
			fs = new_fightspell(fsm.skill_ref.skills_data[key - 100].displayname, pl, group, target, lvl, moves(2 + lvl), -1, key - 100);
		}
		switch (key) {
		case 38: //WEAKEN: the foe hits softer
			fs.physdamageimpact_percent = -10 - 5 * lvl;
			break;
		case 39: //CORROSION eats the armour
			fs.ACboost = -5 - 5 * lvl;
			break;
		case 58: //FEAR: softer and slower
			fs.physdamageimpact_percent = -20 - 5 * lvl;
			fs.speedboost_percent = -10;
			break;
		case 150: //CURSE: every resistance and the armour sink
			// A level 2 curse lowers eight resistances by 10 and AC by 4.
			fs.resboost = -5 * lvl;
			fs.resnames.AddRange(new string[] { "fire", "cold", "elec", "magic", "poison", "drain", "crit", "paral" });
			fs.ACboost = -2 * lvl;
			break;
		// Any key not listed above lands here and slows the target: level 2 gives speed -40
		// percent.
		default: //MASS SNARE, GROUP SNARE, NO ESCAPE hold the feet
			fs.speedboost_percent = -20 - 10 * lvl;
			break;
		}
		return fs;
	}
}
