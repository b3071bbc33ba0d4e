using UnityEngine;
using System.Collections.Generic;
using anon;

public class Partyclass {
	public List<Playerclass> players = new List<Playerclass>(); //the same six as Gamedata.player_data
	public SkillReferencer skill_ref;
	public SpellReferencer spell_ref;

	public int partygold;
	public List<Itemclass> partyinvitems = new List<Itemclass>();
	public List<Itemclass> partystashitems = new List<Itemclass>();
	public string invorstashshown = "inv"; //which of the two the inventory view shows: "inv" or "stash"

	public List<int> knownskills = new List<int>(); //skill ids the party has come to know
	public List<int> knownspells = new List<int>(); //spell ids the party has come to know
	public Dictionary<int, string> queststatus = new Dictionary<int, string>(); //quest id to "open", "fulfilled" or "rewarded"; absent is "unknown"

	public string what_is_queststatus(int questid) {
		if (queststatus.ContainsKey(questid)) {
			return queststatus[questid];
		}
		return "unknown";
	}

	public bool is_skill_known(int skillid) {
		return knownskills.Contains(skillid);
	}

	public bool is_spell_known(int spellid) {
		return knownspells.Contains(spellid);
	}

	// a skill some player has proficiency in becomes known to the party
	public void check_for_skill_prof_although_unknown(int skillid) {
		if (is_skill_known(skillid)) return;
		if (skillid < 0 || skillid >= skill_ref.skills_data.Count) {
			Debug.LogError("not a valid skill id: " + skillid);
			return;
		}
		for (int i = 0; i < players.Count; i++) {
			if (players[i].what_is_skill_prof(skillid, false) > 0) {
				knownskills.Add(skillid);
				return;
			}
		}
	}

	// a spell some player can cast becomes known to the party
	public void check_for_spell_prof_although_unknown(int spellid) {
		if (is_spell_known(spellid)) return;
		if (spellid < 0 || spellid >= spell_ref.spells_data.Count) {
			Debug.LogError("not a valid spell id: " + spellid);
			return;
		}
		for (int i = 0; i < players.Count; i++) {
			if (players[i].plspells[spellid] > 0) {
				knownspells.Add(spellid);
				return;
			}
		}
	}

	// Rebuilds the player's quick actions from what the player knows: the fight spells at their level, then the cooldown and daily skills at the level their proficiency gives.
	public void check_all_quickactions__for_updates(int pl) {
		if (pl < 0 || pl >= players.Count) {
			Debug.LogError("not a valid player: " + pl);
			return;
		}
		Playerclass p = players[pl];
		p.plquickactions = new List<quickactionclass>();
		for (int i = 1; i < spell_ref.spells_data.Count; i++) {
			if (p.plspells[i] > 0 && spell_ref.spells_data[i].usable_in_fight) {
				p.plquickactions.Add(new quickactionclass("spell", i, p.plspells[i], spell_ref.spells_data[i].displayname));
			}
		}
		for (int i = 1; i < skill_ref.skills_data.Count; i++) {
			string skilltype = skill_ref.skills_data[i].skilltype;
			if ((skilltype.Equals("cooldown") || skilltype.Equals("daily")) && p.what_is_skill_prof(i, false) > 0) {
				int level = skill_ref.max_skilllevel_at_prof(i, p.what_is_skill_prof(i, true));
				p.plquickactions.Add(new quickactionclass(skilltype, i, level, skill_ref.skills_data[i].displayname));
			}
		}
	}
}
