using UnityEngine;
using System.Collections.Generic;

public class quickactionclass {
	public string actiontype; //"spell", "cooldown" (skill) or "daily" (skill)
	public int skillspellnumber; //spell id or skill id
	public int skillspelllevel;
	public string actionname;

	public quickactionclass(string type, int number, int level, string name) {
		actiontype = type;
		skillspellnumber = number;
		skillspelllevel = level;
		actionname = name;
	}
}
