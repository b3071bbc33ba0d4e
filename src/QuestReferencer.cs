/*
 * Gives the gold and experience a finished quest pays, from a table filled in initiate_my_stuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestReferencer : MonoBehaviour {
	Dictionary<int, int[]> quest_rewards = new Dictionary<int, int[]>(); //quest id: gold, experience

	public void initiate_my_stuff() {
		quest_rewards = new Dictionary<int, int[]>();
		quest_rewards[37] = new int[] { 50, 120 }; //the north gate
	}

	public int[] what_is_gold_and_exp_gain_from_quest_reward(int questid) {
		if (quest_rewards.ContainsKey(questid)) {
			return quest_rewards[questid];
		}
		// An unknown id logs an error and pays { 0, 0 }; index 0 is gold, 1 experience.
		Debug.LogError("no reward for quest " + questid);
		return new int[] { 0, 0 };
	}
}
