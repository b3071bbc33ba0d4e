using UnityEngine;
using System.Collections.Generic;

// The challenge rules of an arena fight; an ordinary fight has none.
public class ArenaManager : MonoBehaviour {
	public List<string> challenge_rules = new List<string>(); //"no summons", "no heal spells", "no players mana"

	public bool is_the_arenafight_without_any_summons() {
		return challenge_rules.Contains("no summons");
	}

	public bool is_the_arenafight_without_heal_spells() {
		return challenge_rules.Contains("no heal spells");
	}

	public bool is_the_arenafight_without_players_mana() {
		return challenge_rules.Contains("no players mana");
	}
}
