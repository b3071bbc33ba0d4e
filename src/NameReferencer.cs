using UnityEngine;
using System.Collections.Generic;

public class NameReferencer : MonoBehaviour {
	public List<string> classnames = new List<string>(); //index is the player class (Playerclass.plclass)

	public void initiate_my_stuff() {
		classnames = new List<string>{
			"Fighter", "Barbarian", "Ranger", "Archer", "Rogue", "Monk", "Cleric", "Mage", "Druid",
			"Warrior", "Knight", "Samurai", "Berserker", "Marksman", "Assassin", "Priest", "Exorcist",
			"Geomancer", "Wizard", "Warlock", "Avatar", "Archmage"
		};
	}

	public string give_classname(int plclass) {
		if (plclass < 0 || plclass >= classnames.Count) {
			Debug.LogError("not a valid player class: " + plclass);
			return "Unknown";
		}
		return classnames[plclass];
	}
}
