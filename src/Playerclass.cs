using UnityEngine;
using System.Collections.Generic;
using anon;

public class Playerclass {
	public string playername;
	public bool is_male;
	public int plclass; //index of NameReferencer.classnames
	public int plpic_index; //portrait within the class
	public List<string> playerfeats = new List<string>(); //birth feats, like "FOUL ONE"

	public int pllevel = 1;
	public int plclasslevel = 1;
	public int pllevelups; //level ups waiting to be taken in the inventory
	public int plleveluppoints; //talent points
	public int plexpfornextlevel;

	public int plhp;
	public int plhpmax;
	public int plbasehpmax;
	public int plsp;
	public int plspmax;
	public int plbasespmax;

	// base values are the player's own; real values add the equipment (Gamedata.calculate_playerstats)
	public int plbaseSTR;
	public int plrealSTR;
	public int plbaseDEX;
	public int plrealDEX;
	public int plbasespeed;
	public int plrealspeed;
	public int plbaseevade;
	public int plrealevade;
	public int plbasetohit;
	public int plrealtohit;
	public int plchancecritbase;
	public int plrealcrit;
	public int plbaseundead_boost;
	public int plrealundead_boost;
	public int plbaseAC_slice;
	public int plAC_slice;
	public int plbaseAC_pierce;
	public int plAC_pierce;
	public int plbaseAC_bludg;
	public int plAC_bludg;
	public int plbasereselec;
	public int plrealreselec;
	public int plbaseresfire;
	public int plrealresfire;
	public int plbaserescold;
	public int plrealrescold;
	public int plbaseresmagic;
	public int plrealresmagic;
	public int plbaserespoison;
	public int plrealrespoison;
	public int plbaseresdrain;
	public int plrealresdrain;
	public int plbaseresparal;
	public int plrealresparal;
	public int plbaserescrit;
	public int plrealrescrit;
	public int pldam_min;
	public int pldam_max;
	public int plattackrange;
	public string platwillaction_name = "normal attack"; //chosen weapon action (WeaponactionsReferencer)
	public int platwillaction_weaponid = -1; //base item id of the weapon in hand, -1 unarmed

	// slots: 0 amulet, 1 helm, 2 cape, 3 weapon, 4 armor, 5 shield/offhand/second weapon, 6 insignia, 7 belt, 8 gloves, 9 ring, 10 boots, 11 spare
	public List<Itemclass> playerequipment = new List<Itemclass>();
	public List<string> playerequipmenttracker = new List<string>(); //per slot: "filled" or "empty"

	public List<int> plskills = new List<int>(); //proficiency 0-100 by skill id
	public List<int> plskillboosts = new List<int>(); //proficiency the equipment adds, by skill id
	public List<int> plskilltracker = new List<int>(); //by skill id: uses left today (daily skills), recharge left (cooldown skills)
	public List<int> plspells = new List<int>(); //level by spell id, 0 unknown
	public List<quickactionclass> plquickactions = new List<quickactionclass>();

	public Playerclass() {
		for (int i = 0; i < 12; i++) {
			playerequipment.Add(null);
			playerequipmenttracker.Add("empty");
		}
	}

	bool valid_skillid(int skillid) {
		if (skillid < 0 || skillid >= plskills.Count) {
			Debug.LogError("not a valid skill id: " + skillid + " for " + playername);
			return false;
		}
		return true;
	}

	public int what_is_skill_prof(int skillid, bool with_equipment) {
		if (!valid_skillid(skillid)) return 0;
		if (with_equipment && plskills[skillid] > 0) {
			return Mathf.Min(100, plskills[skillid] + plskillboosts[skillid]);
		}
		return plskills[skillid];
	}

	public void increase_skilllevel(int skillid, int amount) {
		if (!valid_skillid(skillid)) return;
		plskills[skillid] = Mathf.Max(0, Mathf.Min(100, plskills[skillid] + amount));
	}

	public int what_is_tracker(int skillid) {
		if (!valid_skillid(skillid)) return 0;
		return plskilltracker[skillid];
	}

	public void add_to_tracker(int skillid, int amount) {
		if (!valid_skillid(skillid)) return;
		plskilltracker[skillid] = Mathf.Max(0, plskilltracker[skillid] + amount);
	}

	public bool do_I_carry_ranged_weapon() {
		return playerequipmenttracker[3].Equals("filled") && playerequipment[3].item_class.Equals("ranged");
	}

	// what the weapon in hand deals: ranged weapons pierce, blunt ones, staffs and the fists bludgeon, blades and axes slice
	public string what_is_weapon_damagekind() {
		if (!playerequipmenttracker[3].Equals("filled")) return "bludg";
		string itemclass = playerequipment[3].item_class;
		if (itemclass.Equals("ranged")) return "pierce";
		if (itemclass.Equals("1h blunt") || itemclass.Equals("staff")) return "bludg";
		return "slice";
	}

	// bows and slings, not crossbows or boomerangs
	public bool do_I_carry_a_real_bow() {
		return do_I_carry_ranged_weapon() && (playerequipment[3].subclass.Equals("bow") || playerequipment[3].subclass.Equals("sling"));
	}

	public bool can_I_shield_bash(bool shield_needed, bool skill_needed) {
		if (shield_needed && !(playerequipmenttracker[5].Equals("filled") && playerequipment[5].item_class.Equals("shield"))) {
			return false;
		}
		if (skill_needed && what_is_skill_prof(26, true) < 1) {
			return false;
		}
		return true;
	}

	// "yes" when a one-handed weapon in hand can swap with a one-handed weapon in the offhand slot, else why not
	public string can_I_execute_weapon_swap() {
		if (!playerequipmenttracker[3].Equals("filled")) return "unarmed";
		if (!playerequipmenttracker[5].Equals("filled")) return "no second weapon";
		if (playerequipment[5].item_class.Equals("shield")) return "shield";
		if (playerequipment[5].item_class.Equals("offhand")) return "offhand item";
		if (is_one_handed(playerequipment[3].item_class) && is_one_handed(playerequipment[5].item_class)) return "yes";
		return "not swappable";
	}

	bool is_one_handed(string itemclass) {
		return itemclass.Equals("1h blade") || itemclass.Equals("1h blunt");
	}

	public int what_hp_gained_on_levelup() {
		switch (plclass) {
		case 0: case 1: case 9: case 10: case 11: case 12: return 10;
		case 2: case 3: case 5: case 13: case 20: return 8;
		case 4: case 14: case 19: return 7;
		case 6: case 8: case 15: case 16: case 17: return 6;
		case 7: case 18: case 21: return 4;
		default:
			Debug.LogError("not a valid player class: " + plclass + " for " + playername);
			return 6;
		}
	}

	public int what_sp_gained_on_levelup() {
		switch (plclass) {
		case 0: case 1: case 9: case 10: case 11: case 12: return 0;
		case 2: case 3: case 4: case 13: case 14: return 1;
		case 5: return 2;
		case 20: return 3;
		case 6: case 8: case 15: case 16: case 17: case 19: return 4;
		case 7: case 18: case 21: return 6;
		default:
			Debug.LogError("not a valid player class: " + plclass + " for " + playername);
			return 2;
		}
	}

	// talent points: 3 a level (rogues and avatars 4), one more each fifth class level
	public int what_tp_gained_on_levelup() {
		int tp = 3;
		if (plclass == 4 || plclass == 14 || plclass == 20) {
			tp = 4;
		}
		if (plclasslevel % 5 == 0) {
			tp++;
		}
		return tp;
	}

	// The class's bonus for its class level (for_next_level: the one after), in the codes the inventory's execute_levelup reads.
	public string what_extra_gained_on_levelup(bool for_next_level) {
		int classlevel = plclasslevel;
		if (for_next_level) {
			classlevel++;
		}
		string[] cycle;
		switch (plclass) {
		case 0: cycle = new string[] { "str", "hp", "armor +5", "acc +3" }; break; //Fighter
		case 1: cycle = new string[] { "str", "hp", "speed +2", "hp" }; break; //Barbarian
		case 2: cycle = new string[] { "dex", "acc +3", "str", "evade +3" }; break; //Ranger
		case 3: cycle = new string[] { "dex", "acc +3", "crit +1", "str" }; break; //Archer
		case 4: cycle = new string[] { "dex", "evade +3", "crit +1", "tp +1" }; break; //Rogue
		case 5: cycle = new string[] { "evade +3", "speed +2", "hp", "resist elem +3" }; break; //Monk
		case 6: cycle = new string[] { "sp", "vs undead +10", "resist elem +3", "hp" }; break; //Cleric
		case 7: cycle = new string[] { "sp", "tp +1", "sp", "resist elem +3" }; break; //Mage
		case 8: cycle = new string[] { "sp", "resist elem +3", "hp", "tp +1" }; break; //Druid
		case 9: cycle = new string[] { "str", "armor +5", "hp", "acc +3" }; break; //Warrior
		case 10: cycle = new string[] { "armor +5", "str", "hp", "vs undead +10" }; break; //Knight
		case 11: cycle = new string[] { "crit +1", "str", "dex", "acc +3" }; break; //Samurai
		case 12: cycle = new string[] { "str", "hp", "speed +2", "crit +1" }; break; //Berserker
		case 13: cycle = new string[] { "dex", "crit +1", "acc +3", "str" }; break; //Marksman
		case 14: cycle = new string[] { "crit +1", "dex", "evade +3", "speed +2" }; break; //Assassin
		case 15: cycle = new string[] { "sp", "vs undead +15", "hp", "resist elem +3" }; break; //Priest
		case 16: cycle = new string[] { "vs undead +15", "sp", "vs undead +10", "hp" }; break; //Exorcist
		case 17: cycle = new string[] { "sp", "resist elem +5", "tp +1", "hp" }; break; //Geomancer
		case 18: cycle = new string[] { "sp", "tp +1", "sp", "speed +2" }; break; //Wizard
		case 19: cycle = new string[] { "sp", "str", "hp", "armor +5" }; break; //Warlock
		case 20: cycle = new string[] { "tp +2", "hp", "sp", "evade +3" }; break; //Avatar
		case 21: cycle = new string[] { "sp", "tp +2", "sp", "resist elem +5" }; break; //Archmage
		default:
			Debug.LogError("not a valid player class: " + plclass + " for " + playername);
			return "str";
		}
		return cycle[Mathf.Abs(classlevel) % cycle.Length];
	}

	// Geomancers draw mana from the ground itself, so they recover it even where a map blocks it.
	public bool can_this_player_overcome_manarecoveryblock() {
		return plclass == 17;
	}
}
