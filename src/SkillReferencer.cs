/*
 * Builds the skill table, in which a skill's id is its row index in skills_data, and turns a
 * proficiency into a skill level. initiate_my_stuff replaces both lists on each call and fills
 * unused ids with blank rows so every later skill keeps its row. max_skilllevel_at_prof then reads
 * a row's maxlevel by id. Rows 0 to 68 are added, so ids 0 to 68 are valid and any other id is
 * refused with a logged error.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillReferencer : MonoBehaviour {
	public List<skillclass> skills_data = new List<skillclass>(); //row i is skill id i; a free id keeps a blank row
	public List<string> skillgroupnames = new List<string>(); //the skill tab's groups, in button order

	public void initiate_my_stuff() {
		// Every group string given to a skill below is one of these six.
		skillgroupnames = new List<string>{ "warrior", "knight", "rogue", "ranger", "holy", "dark" };

		skills_data = new List<skillclass>();
		// Ids 0 to 9 are blank.
		for (int i = 0; i < 10; i++) {
			skills_data.Add(blank());
		}
		// Ids come only from the order of these Add calls: inserting or removing one shifts the id
		// of every later skill, so a freed id must keep a blank() row, and the trailing numbers
		// show the resulting ids. Each row's third argument is "passive", "daily" or "cooldown".
		skills_data.Add(new skillclass("PERCEPTION",        "rogue",   "passive",  5, 0)); //10
		skills_data.Add(blank());                                                             //11
		skills_data.Add(new skillclass("RAGE",              "warrior", "daily",    5, 1)); //12
		skills_data.Add(new skillclass("DETERMINATION",     "warrior", "daily",    5, 2)); //13
		skills_data.Add(new skillclass("SHADOW SHIFT",      "rogue",   "daily",    5, 2)); //14
		skills_data.Add(blank());                                                             //15
		skills_data.Add(new skillclass("TAUNT",             "warrior", "cooldown", 5, 0)); //16
		skills_data.Add(new skillclass("DIVINE FAVOUR",     "holy",    "daily",    5, 1)); //17
		skills_data.Add(new skillclass("EXORCISE",          "holy",    "daily",    5, 2)); //18
		skills_data.Add(new skillclass("REPULSION",         "warrior", "daily",    5, 2)); //19
		skills_data.Add(new skillclass("HARDEN UP",         "warrior", "cooldown", 5, 0)); //20
		skills_data.Add(new skillclass("DARK CHANNELING",   "dark",    "daily",    5, 1)); //21
		skills_data.Add(new skillclass("NIMBLE",            "rogue",   "cooldown", 5, 0)); //22
		skills_data.Add(blank());                                                             //23
		skills_data.Add(blank());                                                             //24
		skills_data.Add(new skillclass("HOLY CHANT",        "holy",    "daily",    5, 2)); //25
		skills_data.Add(new skillclass("SHIELD BASH",       "knight",  "cooldown", 5, 0)); //26
		skills_data.Add(new skillclass("SHOULDER BASH",     "knight",  "cooldown", 5, 0)); //27
		skills_data.Add(new skillclass("DUELING TECHNIQUE", "knight",  "daily",    5, 2)); //28
		skills_data.Add(blank());                                                             //29
		skills_data.Add(blank());                                                             //30
		skills_data.Add(new skillclass("NO ESCAPE",         "rogue",   "cooldown", 5, 0)); //31
		skills_data.Add(blank());                                                             //32
		skills_data.Add(new skillclass("TANK STANCE",       "warrior", "cooldown", 5, 0)); //33
		skills_data.Add(new skillclass("BERSERKER'S WILL",  "warrior", "passive",  5, 0)); //34
		skills_data.Add(new skillclass("MANA OVERCLOCK",    "dark",    "daily",    5, 1)); //35
		skills_data.Add(new skillclass("DUAL WIELD",        "warrior", "cooldown", 5, 0)); //36
		skills_data.Add(blank());                                                             //37
		skills_data.Add(new skillclass("POISON BOOST",      "rogue",   "daily",    5, 2)); //38
		skills_data.Add(blank());                                                             //39
		skills_data.Add(blank());                                                             //40
		skills_data.Add(new skillclass("FLAMING ARROWS",    "ranger",  "daily",    5, 2)); //41
		skills_data.Add(new skillclass("BACK STAB",         "rogue",   "daily",    5, 2)); //42
		skills_data.Add(new skillclass("SPIRIT ARROWS",     "ranger",  "daily",    5, 2)); //43
		skills_data.Add(new skillclass("WIDE SHOT",         "ranger",  "cooldown", 5, 0)); //44
		skills_data.Add(new skillclass("DECOY",             "rogue",   "daily",    5, 2)); //45
		skills_data.Add(blank());                                                             //46
		skills_data.Add(blank());                                                             //47
		skills_data.Add(new skillclass("KNIGHT'S GRIP",     "knight",  "daily",    5, 2)); //48
		skills_data.Add(new skillclass("KNIGHTS BASH",      "knight",  "cooldown", 5, 0)); //49
		skills_data.Add(new skillclass("CURSE",             "dark",    "daily",    5, 2)); //50
		skills_data.Add(blank());                                                             //51
		skills_data.Add(new skillclass("INSPIRATION",       "knight",  "daily",    5, 2)); //52
		skills_data.Add(new skillclass("NATURE ALLY",       "ranger",  "daily",    5, 1)); //53
		skills_data.Add(new skillclass("SUMMON DRAGON",     "ranger",  "daily",    5, 1)); //54
		// i only counts the seven rows for ids 55 to 61; each row's id is the list's Count at its
		// Add.
		for (int i = 55; i < 62; i++) {
			skills_data.Add(blank());                                                         //55-61
		}
		skills_data.Add(new skillclass("COMMAND",           "knight",  "passive",  5, 0)); //62
		for (int i = 63; i < 67; i++) {
			skills_data.Add(blank());                                                         //63-66
		}
		skills_data.Add(new skillclass("MINOR UNDEAD",      "dark",    "cooldown", 5, 0)); //67
		skills_data.Add(new skillclass("MAJOR UNDEAD",      "dark",    "daily",    5, 1)); //68
	}

	skillclass blank() {
		// A blank row has an empty name and group.
		return new skillclass(string.Empty, string.Empty, "passive", 0, 0);
	}

	// The level a proficiency (0-100) gives in a skill: level 1 from proficiency 1, the skill's maxlevel at 100.
	public int max_skilllevel_at_prof(int skillid, int prof) {
		// Ids outside 0 to Count - 1 (68 after initiate_my_stuff) log an error and give 0.
		if (skillid < 0 || skillid >= skills_data.Count) {
			Debug.LogError("not a valid skill id: " + skillid);
			return 0;
		}
		// A proficiency of 0 or below gives no level at all.
		if (prof < 1) {
			return 0;
		}
		int maxlevel = skills_data[skillid].maxlevel;
		// Integer division sets the steps: with maxlevel 5, proficiency 1-20 gives 1, 21-40 gives
		// 2, and so on up to 81-100 giving 5. For example, 21 gives 1 + 20*5/100 = 2, and 100
		// gives 1 + 495/100 = 5; 150 is capped to 100 first. The outer Min keeps a row whose
		// maxlevel is 0 at level 0, where the sum alone would give 1.
		return Mathf.Min(maxlevel, 1 + (Mathf.Min(prof, 100) - 1) * maxlevel / 100);
	}
}
