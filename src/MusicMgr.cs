using UnityEngine;
using System.Collections.Generic;

// Plays the game's sounds and music through the AudioSource on its own object.
public class MusicMgr : MonoBehaviour {
	public AudioClip UIbeep_sound;
	public AudioClip discovery_sound;
	public AudioClip encounter_sound;
	public AudioClip fail_sound;
	public AudioClip gold_sound;
	public AudioClip hmm_sound;
	public AudioClip hmm_sound_female;
	public AudioClip levelup_sound;
	public AudioClip lightning_sound;
	public AudioClip nice_effect;
	public AudioClip physical_hit_sound;
	public AudioClip turnpage_sound;
	public AudioClip fight_sound_fire;
	public AudioClip fight_sound_freeze;
	public AudioClip spell_sound_blessing;
	public AudioClip spell_sound_explode;
	public AudioClip spell_sound_lightning;
	public AudioClip spell_sound_teleport;
	public AudioClip loot_music; //function music 2

	void play(AudioClip clip, float volume) {
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) {
			Debug.LogError("MusicMgr has no AudioSource to play a sound on");
			return;
		}
		source.enabled = true; //stop_music disables it
		source.PlayOneShot(clip, volume);
	}

	public void play_UIbeep_sound() { play(UIbeep_sound, 1f); }
	public void play_discovery_sound() { play(discovery_sound, 1f); }
	public void play_encounter_sound() { play(encounter_sound, 1f); }
	public void play_fail_sound() { play(fail_sound, 1f); }
	public void play_gold_sound() { play(gold_sound, 1f); }
	public void play_levelup_sound() { play(levelup_sound, 1f); }
	public void play_lightning_sound() { play(lightning_sound, 1f); }
	public void play_nice_effect() { play(nice_effect, 1f); }
	public void play_physical_hit_sound() { play(physical_hit_sound, 1f); }
	public void play_turnpage_sound() { play(turnpage_sound, 1f); }

	public void play_hmm_sound(bool female) {
		if (female) {
			play(hmm_sound_female, 1f);
		} else {
			play(hmm_sound, 1f);
		}
	}

	public void play_fight_sound(string soundname) {
		if (soundname.Equals("fire")) {
			play(fight_sound_fire, 1f);
		} else if (soundname.Equals("freeze")) {
			play(fight_sound_freeze, 1f);
		} else {
			Debug.LogError("no fight sound named " + soundname);
		}
	}

	public void play_spell_sound(string soundname) {
		if (soundname.Equals("blessing")) {
			play(spell_sound_blessing, 1f);
		} else if (soundname.Equals("explode")) {
			play(spell_sound_explode, 1f);
		} else if (soundname.Equals("lightning")) {
			play(spell_sound_lightning, 1f);
		} else if (soundname.Equals("teleport")) {
			play(spell_sound_teleport, 1f);
		} else {
			Debug.LogError("no spell sound named " + soundname);
		}
	}

	public void play_function_music(int musicid, float volume) {
		if (musicid == 2) {
			play(loot_music, volume);
		} else {
			Debug.LogError("no function music with id " + musicid);
		}
	}

	// Disabling the AudioSource stops what it plays; the next play_* enables it again.
	public void stop_music() {
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) {
			Debug.LogError("MusicMgr has no AudioSource to stop");
			return;
		}
		source.enabled = false;
	}
}
