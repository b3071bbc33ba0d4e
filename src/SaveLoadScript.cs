using UnityEngine;
using System.Collections.Generic;

public class SaveLoadScript : MonoBehaviour {
	public int difficulty = 3; //the difficulty option, 1 (easiest) to 15

	public int what_is_difficulty() {
		if (difficulty < 1 || difficulty > 15) {
			int used = Mathf.Max(1, Mathf.Min(15, difficulty));
			Debug.LogError("not a valid difficulty setting: " + difficulty + ". using " + used);
			return used;
		}
		return difficulty;
	}
}
