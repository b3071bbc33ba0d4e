/*
 * Holds one lever's data. The constructor sets only the switch quest, whether it can be reversed,
 * its three texts and its sound. Every quest-id list starts empty and is filled through its public
 * field after construction.
 */
using UnityEngine;
using System.Collections.Generic;

// A trigger switch (a lever) of a map: its own quest holds the switch state, "open" is on.
public class triggerclass {
	public int questid;
	public bool reversable;
	public string refusal_text;
	public string working_text;
	public string already_used_text;
	public string soundname;
	public List<int> quests_that_are_requirements_to_be_ungiven = new List<int>();
	public List<int> quests_that_are_requirements_to_be_open = new List<int>();
	public List<int> quests_that_are_requirements_to_be_completed_but_unrewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_rewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_UNrewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_completed_or_rewarded = new List<int>();
	public List<int> quests_this_toggles = new List<int>();
	public List<int> quests_this_rewards = new List<int>();
	public List<int> quests_this_resets_to_ungiven = new List<int>();
	public List<int> quests_this_completes = new List<int>();
	public List<int> quests_this_starts = new List<int>();

	/// <summary>
	/// switchquest is stored as questid, the quest the header comment calls the switch state. No
	/// argument is checked, so null texts or sound are stored as given.
	/// </summary>
	public triggerclass(int switchquest, bool canreverse, string refusal, string working, string alreadyused, string sound) {
		questid = switchquest;
		reversable = canreverse;
		refusal_text = refusal;
		working_text = working;
		already_used_text = alreadyused;
		soundname = sound;
	}
}
