/*
 * Holds the spell table and the list of spell-tab group names, both filled by initiate_my_stuff,
 * and answers two lookups on them. One gives a group name by button position, with a logged
 * fallback to the first group. The other gives a spell's mana cost at a given level from the base
 * and per-level costs in its row. A spell's id is its row in spells_data, so callers reach spells
 * by index, and blank rows keep unused ids in place. Until initiate_my_stuff runs, both lists are
 * empty and manacost_by_level rejects every id.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpellReferencer : MonoBehaviour {
	public List<spellclass> spells_data = new List<spellclass>(); //row i is spell id i; a free id keeps a blank row
	public List<string> spellgroupinternalnames = new List<string>(); //the spell tab's groups, in button order

	/// <summary>
	/// Replaces both lists outright rather than adding to them, so calling it again leaves the same
	/// contents instead of duplicates.
	/// </summary>
	public void initiate_my_stuff() {
		// The order here is the button order, and give_spellgroup_internal_name maps a button
		// position to these strings: position 3 gives "arcane". Inserting a group shifts the group
		// of every later button.
		spellgroupinternalnames = new List<string>{ "healing", "protection", "nature", "arcane", "dark", "holy", "elements" };

		// Each entry's row is its spell id, as the trailing numbers show, and blank() fills the
		// ids no spell uses. Deleting a blank row or inserting a spell renumbers every spell after
		// it: dropping row 10 would turn STUN TARGET from id 11 into id 10. The table runs from id
		// 0 to id 66, 67 rows in all.
		spells_data = new List<spellclass>{
			blank(),                                                                  //0
			new spellclass("REPLENISH",         "healing",    false, true,  3, 1), //1
			new spellclass("LIFEDRAIN",         "dark",       true,  true,  5, 2), //2
			new spellclass("CURE POISON",       "healing",    false, true,  3, 1), //3
			new spellclass("HEAL GROUP",        "healing",    false, true,  8, 2), //4
			new spellclass("BARRIER",           "protection", false, true,  5, 1), //5
			new spellclass("RESURRECT",         "healing",    false, true, 20, 4), //6
			new spellclass("REFUEL",            "holy",       false, true,  4, 1), //7
			new spellclass("HOTSPOT",           "nature",     true,  true,  6, 2), //8
			new spellclass("POISON DART",       "nature",     true,  true,  3, 1), //9
			blank(),                                                                  //10
			new spellclass("STUN TARGET",       "arcane",     false, true,  5, 1), //11
			new spellclass("HOMING",            "arcane",     true,  true,  4, 1), //12
			blank(),                                                                  //13
			new spellclass("MASS HEAL",         "healing",    false, true, 12, 3), //14
			new spellclass("STUN",              "arcane",     false, true,  7, 2), //15
			new spellclass("METEOR",            "arcane",     true,  true, 12, 3), //16
			new spellclass("HASTE",             "arcane",     false, true,  6, 2), //17
			blank(),                                                                  //18
			new spellclass("IGNITE",            "elements",   true,  true,  5, 2), //19
			new spellclass("RESIST FIRE",       "protection", false, true,  4, 1), //20
			new spellclass("HOLY SMITE",        "holy",       true,  true,  6, 2), //21
			new spellclass("LIGHTNING STRIKE",  "nature",     true,  true,  4, 1), //22
			new spellclass("RESIST EVIL",       "protection", false, true,  4, 1), //23
			new spellclass("NECROTIC TROIKA",   "dark",       true,  true,  8, 2), //24
			new spellclass("RESIST COLD",       "protection", false, true,  4, 1), //25
			new spellclass("PLAGUE CLOUD",      "nature",     true,  true,  7, 2), //26
			blank(),                                                                  //27
			blank(),                                                                  //28
			new spellclass("RESIST POISON",     "protection", false, true,  4, 1), //29
			blank(),                                                                  //30
			blank(),                                                                  //31
			blank(),                                                                  //32
			new spellclass("RESIST MAGIC",      "protection", false, true,  5, 1), //33
			new spellclass("MAGIC RUPTURE",     "arcane",     true,  true, 10, 3), //34
			new spellclass("MASS PARALYSIS",    "arcane",     false, true, 12, 3), //35
			blank(),                                                                  //36
			blank(),                                                                  //37
			new spellclass("WEAKEN",            "dark",       false, true,  9, 2), //38
			new spellclass("CORROSION",         "dark",       false, true,  7, 2), //39
			new spellclass("RESIST LIGHTNING",  "protection", false, true,  4, 1), //40
			blank(),                                                                  //41
			new spellclass("MINOR QUAKE",       "nature",     true,  true,  8, 2), //42
			new spellclass("TREMOR",            "nature",     true,  true,  6, 2), //43
			new spellclass("SUMMON GOLEM",      "elements",   false, true, 14, 3), //44
			blank(),                                                                  //45
			blank(),                                                                  //46
			new spellclass("HEALING AURA",      "healing",    false, true, 10, 2), //47
			blank(),                                                                  //48
			new spellclass("CURE DEBILITIES",   "healing",    false, true,  5, 1), //49
			blank(),                                                                  //50
			new spellclass("MASS SNARE",        "nature",     false, true,  9, 2), //51
			new spellclass("GROUP SNARE",       "nature",     false, true,  6, 2), //52
			new spellclass("TIME SHIFT",        "arcane",     false, true, 15, 3), //53
			blank(),                                                                  //54
			blank(),                                                                  //55
			blank(),                                                                  //56
			new spellclass("DISPEL",            "holy",       false, true,  8, 2), //57
			new spellclass("FEAR",              "dark",       false, true,  6, 2), //58
			blank(),                                                                  //59
			blank(),                                                                  //60
			new spellclass("DRAIN",             "dark",       true,  true,  7, 2), //61
			new spellclass("SUMMON DEMON",      "dark",       false, true, 18, 4), //62
			blank(),                                                                  //63
			blank(),                                                                  //64
			blank(),                                                                  //65
			new spellclass("ICE STORM",         "elements",   true,  true, 12, 3)  //66
		};
	}

	/// <summary>
	/// A placeholder row with an empty name and group, both flags false and both numbers 0; it
	/// keeps later ids aligned but holds no spell.
	/// </summary>
	spellclass blank() {
		return new spellclass(string.Empty, string.Empty, false, false, 0, 0);
	}

	public string give_spellgroup_internal_name(int groupindex) {
		// An index below 0, or at or past the list's count, is logged and answered with the first
		// group, "healing", so a bad button position still returns a real group name.
		if (groupindex < 0 || groupindex >= spellgroupinternalnames.Count) {
			Debug.LogError("not a valid spellgroup index: " + groupindex + ". using spellgroup 0");
			return spellgroupinternalnames[0];
		}
		return spellgroupinternalnames[groupindex];
	}

	public int manacost_by_level(int spellid, int level) {
		// Row 0 is rejected along with anything outside the list, which logs and returns 0; the
		// blank rows inside the range pass this check and are read like any other row.
		if (spellid < 1 || spellid >= spells_data.Count) {
			Debug.LogError("not a valid spell id: " + spellid);
			return 0;
		}
		// Level 1 costs only the base, and each level above it adds the per-level cost once;
		// Mathf.Max clamps levels of 0 or below to the base. Example: base 5, per level 2, level 3
		// → 5 + 2 × 2 = 9; level 0 → 5 + 2 × 0 = 5.
		return spells_data[spellid].manacost_base + spells_data[spellid].manacost_per_level * Mathf.Max(0, level - 1);
	}
}
