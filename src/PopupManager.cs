/*
 * Shows and hides two popup panels: a map mood message with a tinted frame and a daily reset note.
 * initiate_my_stuff hides both, and each popup stays up until its close method or hide_all_panels
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour {
	public GameObject MapMoodPanel;
	public GameObject MapMoodText;
	public GameObject DailyResetPanel;

	public void initiate_my_stuff() {
		hide_all_panels();
	}

	// mood "gold" frames the popup in gold (achievements, treasures); keys_locked keeps the keys dead until it is closed.
	public void popup_MapMood(string moodtext, bool keys_locked, string mood) {
		MapMoodText.GetComponent<Text>().text = moodtext;
		// The colour is set back to white first, so a gold popup doesn't leave the next one gold.
		MapMoodPanel.GetComponent<Image>().color = Color.white;
		if (mood.Equals("gold")) {
			MapMoodPanel.GetComponent<Image>().color = new Color(1f, 0.84f, 0f);
		}
		MapMoodPanel.SetActive(true);
		if (keys_locked) {
			GetComponent<SceneManagement>().set_safety_key_state();
		}
	}

	public void popup_note_DailyReset() {
		DailyResetPanel.GetComponent<Text>().text = "A NEW DAY: YOUR DAILY SKILLS ARE RESET.";
		DailyResetPanel.SetActive(true);
	}

	public void close_MapMood() {
		MapMoodPanel.SetActive(false);
	}

	public void close_DailyReset() {
		DailyResetPanel.SetActive(false);
	}

	public void hide_all_panels() {
		MapMoodPanel.SetActive(false);
		DailyResetPanel.SetActive(false);
	}
}
