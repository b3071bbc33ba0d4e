/*
 * Builds a new game's party and derives each player's real stats from base values and equipment.
 * initiate_my_stuff must run first, since add_player sizes per-skill and per-spell lists from the
 * referencers and new_item uses the item creator. new_game creates players, then sets skills,
 * spells and gear, then party data, and only then computes stats and fills HP and SP. Filling has
 * to come last because calculate_playerstats sets the maxima and clamps current HP and SP down to
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using anon;

public class Gamedata : MonoBehaviour {
	public Partyclass party_data = new Partyclass();
	/// <summary>
	/// Its objects stay the same, so holders keep a valid reference.
	/// </summary>
	public List<Playerclass> player_data = new List<Playerclass>(); //the six players
	ItemCreator item_creator;
	ItemReferencer item_ref;
	SkillReferencer skill_ref;
	SpellReferencer spell_ref;

	public void initiate_my_stuff() {
		item_creator = GetComponent<ItemCreator>();
		item_ref = GetComponent<ItemReferencer>();
		skill_ref = GetComponent<SkillReferencer>();
		spell_ref = GetComponent<SpellReferencer>();
	}

	// The party of a new game: six level-1 players, their gear, the party's items and gold.
	// party_data and player_data stay the same objects, so whoever holds them sees the new game.
	public void new_game() {
		// Clearing first keeps the six new players at indices 0-5, which the hard-coded
		// player_data[n] writes below rely on.
		player_data.Clear();
		//         name,    male,  class, pic, hp, sp, str, dex, speed, evade, tohit, crit
		add_player("Gareth", true,  0, 0, 34,  0, 14, 10, 100,  8, 62, 4); //Fighter
		add_player("Thora",  false, 1, 1, 38,  0, 15,  9, 102,  6, 58, 3); //Barbarian
		add_player("Lyra",   false, 3, 2, 26,  2, 11, 14, 104, 10, 66, 5); //Archer
		add_player("Finn",   true,  4, 0, 24,  2, 10, 15, 108, 14, 64, 6); //Rogue
		add_player("Maren",  false, 6, 3, 22, 12, 11, 10,  98,  6, 56, 3); //Cleric
		add_player("Oskar",  true,  8, 1, 20, 14,  9, 11, 100,  7, 55, 3); //Druid

		// Base resistances are set before calculate_playerstats runs, so they flow into the real
		// values.
		player_data[1].plbaserescold = 5;
		player_data[5].plbaserespoison = 10;

		player_data[0].increase_skilllevel(20, 15); //HARDEN UP
		player_data[0].increase_skilllevel(16, 10); //TAUNT
		player_data[0].increase_skilllevel(13, 10); //DETERMINATION
		player_data[0].increase_skilllevel(26, 10); //SHIELD BASH
		player_data[1].increase_skilllevel(12, 15); //RAGE
		player_data[1].increase_skilllevel(19, 10); //REPULSION
		player_data[1].increase_skilllevel(27, 10); //SHOULDER BASH
		player_data[1].increase_skilllevel(34, 5); //BERSERKER'S WILL
		player_data[2].increase_skilllevel(44, 10); //WIDE SHOT
		player_data[2].increase_skilllevel(41, 10); //FLAMING ARROWS
		player_data[2].increase_skilllevel(13, 5); //DETERMINATION
		player_data[3].increase_skilllevel(10, 20); //PERCEPTION
		player_data[3].increase_skilllevel(22, 10); //NIMBLE
		player_data[3].increase_skilllevel(42, 10); //BACK STAB
		player_data[3].increase_skilllevel(14, 5); //SHADOW SHIFT
		player_data[4].increase_skilllevel(25, 10); //HOLY CHANT
		// plspells is indexed by spell id and sized to spells_data.Count by add_player, so
		// spells_data needs more than 43 entries or these writes throw.
		player_data[4].plspells[1] = 2; //REPLENISH
		player_data[4].plspells[23] = 1; //RESIST EVIL
		player_data[4].plspells[21] = 1; //HOLY SMITE
		player_data[5].plspells[9] = 1; //POISON DART
		player_data[5].plspells[20] = 1; //RESIST FIRE
		player_data[5].plspells[22] = 1; //LIGHTNING STRIKE
		player_data[5].plspells[43] = 1; //TREMOR

		// Slot 3 is the weapon slot: calculate_playerstats takes damage, range and the ranged flag
		// only from it.
		equip(0, 3, new_item("long sword", "normal", true));
		equip(0, 5, new_item("wooden shield", "normal", true));
		equip(0, 4, new_item("chain mail", "worn", true));
		equip(0, 1, new_item("leather cap", "normal", true));
		equip(1, 3, new_item("battle axe", "normal", true));
		equip(1, 4, new_item("leather armor", "normal", true));
		equip(1, 10, new_item("leather boots", "worn", true));
		equip(2, 3, new_item("short bow", "fine", true));
		equip(2, 4, new_item("leather armor", "worn", true));
		equip(2, 2, new_item("cloth cape", "normal", true));
		// set_playeraction_start_details looks this name up among the weapon actions to scale the
		// archer's range.
		player_data[2].platwillaction_name = "aimed shot";
		equip(3, 3, new_item("short sword", "normal", true));
		equip(3, 5, new_item("dagger", "normal", true));
		equip(3, 8, new_item("leather gloves", "normal", true));
		Itemclass ring = new_item("copper ring", "normal", true);
		ring.suffix = "of sight";
		// calculate_playerstats parses "skill 10" into plskillboosts[10] += 5 while the ring is
		// equipped.
		ring.add_boost("skill 10", 5);
		equip(3, 9, ring);
		equip(4, 3, new_item("mace", "normal", true));
		equip(4, 4, new_item("leather armor", "normal", true));
		equip(4, 0, new_item("bone amulet", "fine", true));
		equip(5, 3, new_item("quarterstaff", "normal", true));
		equip(5, 2, new_item("cloth cape", "worn", true));
		equip(5, 7, new_item("leather belt", "normal", true));

		// The party shares the very list object, so later player changes are visible through the
		// party.
		party_data.players = player_data;
		party_data.skill_ref = skill_ref;
		party_data.spell_ref = spell_ref;
		party_data.partygold = 150;
		party_data.invorstashshown = "inv";
		party_data.knownskills = new List<int>();
		party_data.knownspells = new List<int>();
		party_data.queststatus = new Dictionary<int, string>();
		party_data.queststatus[60] = "fulfilled"; //the party has its bodies (quest 60 is open only after a victory punishment)

		party_data.partyinvitems = new List<Itemclass>();
		party_data.partyinvitems.Add(new_item("dagger", "worn", true));
		party_data.partyinvitems.Add(new_item("leather cap", "normal", false));
		party_data.partyinvitems.Add(new_item("copper ring", "fine", false));
		Itemclass amulet = new_item("bone amulet", "damaged", true);
		// Set after creation, overriding whatever curse value create_item gave the amulet.
		amulet.curse = 0;
		party_data.partyinvitems.Add(amulet);
		party_data.partyinvitems.Add(new_item("sling", "normal", true));
		party_data.partystashitems = new List<Itemclass>();
		party_data.partystashitems.Add(new_item("chain mail", "damaged", true));
		Itemclass gauche = new_item("main gauche", "fine", false);
		gauche.prefix = "sharp";
		gauche.add_boost("acc", 3);
		party_data.partystashitems.Add(gauche);
		party_data.partystashitems.Add(new_item("leather boots", "worn", true));

		// A daily skill's tracker is filled with its daily_uses only if the player knows the
		// skill. Stats are then computed with equipment, after which HP and SP are set to the new
		// maxima.
		for (int i = 0; i < player_data.Count; i++) {
			Playerclass p = player_data[i];
			for (int s = 0; s < skill_ref.skills_data.Count; s++) {
				if (skill_ref.skills_data[s].skilltype.Equals("daily") && p.plskills[s] > 0) {
					p.plskilltracker[s] = skill_ref.skills_data[s].daily_uses;
				}
			}
			calculate_playerstats(i, true);
			p.plhp = p.plhpmax;
			p.plsp = p.plspmax;
			party_data.check_all_quickactions__for_updates(i);
		}
	}

	/// <summary>
	/// Adds one zero per skills_data entry to plskills, plskillboosts and plskilltracker, and one
	/// per spells_data entry to plspells, so each list lines up index for index with its
	/// referencer.
	/// </summary>
	void add_player(string name, bool male, int plclass, int pic, int hp, int sp, int str, int dex, int speed, int evade, int tohit, int crit) {
		Playerclass p = new Playerclass();
		p.playername = name;
		p.is_male = male;
		p.plclass = plclass;
		p.plpic_index = pic;
		p.plexpfornextlevel = 100;
		p.plbasehpmax = hp;
		p.plbasespmax = sp;
		p.plbaseSTR = str;
		p.plbaseDEX = dex;
		p.plbasespeed = speed;
		p.plbaseevade = evade;
		p.plbasetohit = tohit;
		p.plchancecritbase = crit;
		for (int i = 0; i < skill_ref.skills_data.Count; i++) {
			p.plskills.Add(0);
			p.plskillboosts.Add(0);
			p.plskilltracker.Add(0);
		}
		for (int i = 0; i < spell_ref.spells_data.Count; i++) {
			p.plspells.Add(0);
		}
		player_data.Add(p);
	}

	Itemclass new_item(string itemname, string condition, bool identified) {
		return item_creator.create_item(item_ref.index_of_baseitem(itemname), condition, identified);
	}

	/// <summary>
	/// The "filled" mark is what calculate_playerstats checks before reading a slot, so an item
	/// placed without it is ignored.
	/// </summary>
	void equip(int pl, int slot, Itemclass item) {
		player_data[pl].playerequipment[slot] = item;
		player_data[pl].playerequipmenttracker[slot] = "filled";
	}

	// Resistances stack like layers: two of 50% make 75%. A negative one is taken off directly.
	int layer_resist(int current, int added) {
		if (added < 0) {
			return current + added;
		}
		return 100 - (100 - current) * (100 - Mathf.Min(100, added)) / 100;
	}

	// The player's real values: the base values plus what the equipped items give.
	// Not gated (quest 60 open: the party has no body) the equipment gives nothing.
	public void calculate_playerstats(int pl, bool gated) {
		// An invalid index logs an error and leaves every stat untouched.
		if (pl < 0 || pl >= player_data.Count) {
			Debug.LogError("not a valid player: " + pl);
			return;
		}
		Playerclass p = player_data[pl];
		int str = p.plbaseSTR;
		int dex = p.plbaseDEX;
		int speed = p.plbasespeed;
		int evade = p.plbaseevade;
		int tohit = p.plbasetohit;
		int crit = p.plchancecritbase;
		int undead = p.plbaseundead_boost;
		int acslice = p.plbaseAC_slice;
		int acpierce = p.plbaseAC_pierce;
		int acbludg = p.plbaseAC_bludg;
		int hpmax = p.plbasehpmax;
		int spmax = p.plbasespmax;
		int reselec = p.plbasereselec;
		int resfire = p.plbaseresfire;
		int rescold = p.plbaserescold;
		int resmagic = p.plbaseresmagic;
		int respoison = p.plbaserespoison;
		int resdrain = p.plbaseresdrain;
		int resparal = p.plbaseresparal;
		int rescrit = p.plbaserescrit;
		int dam_min = 1; //unarmed
		int dam_max = 2;
		int range = 1;
		bool ranged = false;
		// Skill boosts are rebuilt from the equipment on each call, so zeroing them keeps repeated
		// calls from piling up.
		for (int s = 0; s < p.plskillboosts.Count; s++) {
			p.plskillboosts[s] = 0;
		}

		// Ungated, the player fights unarmed with 1-2 damage and range 1, and gets no AC or boosts
		// from items.
		if (gated) {
			for (int slot = 0; slot < p.playerequipment.Count; slot++) {
				if (!p.playerequipmenttracker[slot].Equals("filled")) continue;
				Itemclass item = p.playerequipment[slot];
				acslice += item.AC_slice;
				acpierce += item.AC_pierce;
				acbludg += item.AC_bludg;
				if (slot == 3) {
					dam_min = item.dam_min;
					dam_max = item.dam_max;
					// A weapon's range never goes below 1.
					range = Mathf.Max(1, item.attackrange);
					ranged = item.item_class.Equals("ranged");
				}
				for (int b = 0; b < item.boostnames.Count; b++) {
					string boost = item.boostnames[b];
					int v = item.boostvalues[b];
					if (boost.Equals("str")) str += v;
					else if (boost.Equals("dex")) dex += v;
					else if (boost.Equals("speed")) speed += v;
					else if (boost.Equals("evade")) evade += v;
					else if (boost.Equals("acc")) tohit += v;
					else if (boost.Equals("crit")) crit += v;
					else if (boost.Equals("vs undead")) undead += v;
					else if (boost.Equals("hp")) hpmax += v;
					else if (boost.Equals("sp")) spmax += v;
					else if (boost.Equals("armor")) { acslice += v; acpierce += v; acbludg += v; }
					else if (boost.Equals("resist elec")) reselec = layer_resist(reselec, v);
					else if (boost.Equals("resist fire")) resfire = layer_resist(resfire, v);
					else if (boost.Equals("resist cold")) rescold = layer_resist(rescold, v);
					else if (boost.Equals("resist magic")) resmagic = layer_resist(resmagic, v);
					else if (boost.Equals("resist poison")) respoison = layer_resist(respoison, v);
					else if (boost.Equals("resist drain")) resdrain = layer_resist(resdrain, v);
					else if (boost.Equals("resist paral")) resparal = layer_resist(resparal, v);
					else if (boost.Equals("resist crit")) rescrit = layer_resist(rescrit, v);
					else if (boost.StartsWith("skill ")) {
						int skillid;
						// Skill id 0 and ids past the list are rejected and logged, not applied.
						if (int.TryParse(boost.Substring(6), out skillid) && skillid > 0 && skillid < p.plskillboosts.Count) {
							p.plskillboosts[skillid] += v;
						} else {
							Debug.LogError("invalid item boost: " + boost + " on " + item.itemname);
						}
					}
					else Debug.LogError("invalid item boost: " + boost + " on " + item.itemname);
				}
			}
		}

		// STR, DEX and speed are floored at 1, while evade, to-hit and crit are floored at 0. AC,
		// undead boost and resistances are taken as summed, with no bounds.
		p.plrealSTR = Mathf.Max(1, str);
		p.plrealDEX = Mathf.Max(1, dex);
		p.plrealspeed = Mathf.Max(1, speed);
		p.plrealevade = Mathf.Max(0, evade);
		p.plrealtohit = Mathf.Max(0, tohit);
		p.plrealcrit = Mathf.Max(0, crit);
		p.plrealundead_boost = undead;
		p.plAC_slice = acslice;
		p.plAC_pierce = acpierce;
		p.plAC_bludg = acbludg;
		p.plrealreselec = reselec;
		p.plrealresfire = resfire;
		p.plrealrescold = rescold;
		p.plrealresmagic = resmagic;
		p.plrealrespoison = respoison;
		p.plrealresdrain = resdrain;
		p.plrealresparal = resparal;
		p.plrealrescrit = rescrit;
		// strength adds to melee damage, dexterity to ranged damage
		int dambonus = p.plrealSTR / 5;
		if (ranged) {
			dambonus = p.plrealDEX / 5;
		}
		p.pldam_min = Mathf.Max(1, dam_min + dambonus);
		p.pldam_max = Mathf.Max(p.pldam_min, dam_max + dambonus);
		p.plattackrange = range;
		// The weapon id follows slot 3 even when ungated, though its stats were not applied.
		if (p.playerequipmenttracker[3].Equals("filled")) {
			p.platwillaction_weaponid = p.playerequipment[3].item_ID;
		} else {
			p.platwillaction_weaponid = -1;
		}
		p.plhpmax = Mathf.Max(1, hpmax);
		p.plspmax = Mathf.Max(0, spmax);
		// Current HP and SP are only lowered to fit new maxima, never raised.
		p.plhp = Mathf.Min(p.plhp, p.plhpmax);
		p.plsp = Mathf.Min(p.plsp, p.plspmax);
	}
}
