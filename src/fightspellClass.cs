using UnityEngine;
using System.Collections.Generic;

// An effect that lasts a while in a fight: a buff, a debuff, a taunt or a time bomb.
public class fightspellClass {
	public string displayname;
	public int casterID; //player 0-5, ally 6+, -1 an enemy
	public string targetgroup; //"players" (the party and its allies), "player" (targetID, allies 6+), "monsters", "monster" (targetID), "all"
	public int targetID;
	public int spellid = -1;
	public int skillid = -1;
	public int level;
	public int duration; //time left
	public int physdamageimpact_percent; //added to the physical damage the affected monsters deal
	public int ACboost;
	public int speedboost_percent;
	public int undeadboost; //added to the affected monsters' damage against undead
	public bool magicblock;
	public int resboost; //added to each resistance in resnames
	public List<string> resnames = new List<string>(); //"fire", "cold", "elec", "magic", "poison", "drain", "crit", "paral"

	public fightspellClass(string name, int caster, string group, int target, int lvl, int dur) {
		displayname = name;
		casterID = caster;
		targetgroup = group;
		targetID = target;
		level = lvl;
		duration = dur;
	}
}
