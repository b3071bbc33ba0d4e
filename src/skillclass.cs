using UnityEngine;
using System.Collections.Generic;

public class skillclass {
	public string displayname;
	public string skillgroup; //one of SkillReferencer.skillgroupnames
	public string skilltype; //"cooldown" or "daily" (a quick action in fights), "passive" (not)
	public int maxlevel; //level reached at proficiency 100
	public int daily_uses; //uses a day of a "daily" skill

	public skillclass(string name, string group, string type, int maxlvl, int uses) {
		displayname = name;
		skillgroup = group;
		skilltype = type;
		maxlevel = maxlvl;
		daily_uses = uses;
	}
}
