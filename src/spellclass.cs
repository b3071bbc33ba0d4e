using UnityEngine;
using System.Collections.Generic;

public class spellclass {
	public string displayname;
	public string spellgroup; //one of SpellReferencer.spellgroupinternalnames
	public bool is_this_a_damage_spell;
	public bool usable_in_fight; //a quick action in fights
	public int manacost_base; //mana at level 1
	public int manacost_per_level; //mana added for each level above 1

	public spellclass(string name, string group, bool damage, bool fight, int mana, int manaperlevel) {
		displayname = name;
		spellgroup = group;
		is_this_a_damage_spell = damage;
		usable_in_fight = fight;
		manacost_base = mana;
		manacost_per_level = manaperlevel;
	}
}
