/*
 * Switches the world screen between walking and the map view, and runs the options panel's save,
 * load and autosave buttons. For the map view, set_tileposition is called with in_map_view true so
 * the direction buttons pan from mapmode_currentx/y, the buttons are enlarged, party, marker and
 * darkness layers give way to map layers, and init_mapnotes builds the notes that
 * show_mapnote_info_and_panels prints. The save and load clicks only show a popup and schedule a
 * timed sequence named "saving" or "loading" 0.1 s ahead; execute_savedata_command and
 * execute_loaddata_command do the actual work. option_safety_on decides which of save or load is
 * allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {

	// The camera looks at tile (x, y); in the map view that is the spot the directional buttons move.
	void set_tileposition(int x, int y, bool in_map_view) {
		// Only x and y follow the tile; the camera's own z is kept so its depth in the scene does
		// not change.
		TheCamera.GetComponent<Transform>().position = new Vector3(x, y, TheCamera.GetComponent<Transform>().position.z);
		// Walking calls pass false, so panning in the map view keeps its own spot and is not reset
		// by party moves.
		if (in_map_view) {
			mapmode_currentx = x;
			mapmode_currenty = y;
		}
	}

	/// <summary>
	/// Shows every direction button at 1.5 times its size for panning; resize_directional_buttons
	/// only resets the scale to 1 and does not hide them again.
	/// </summary>
	void force_show_dirbuttons_for_mapview() {
		for (int i = 0; i < DirBtns.Count; i++) {
			DirBtns[i].SetActive(true);
			DirBtns[i].GetComponent<Transform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
	}

	void resize_directional_buttons() {
		for (int i = 0; i < DirBtns.Count; i++) {
			DirBtns[i].GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
		}
	}

	// layers 3 (marks), 8 (party), 11 and 14 (crosshairs) and 12 (darkness) make way for 13 (map marks) and 15 (unknown land)
	void set_simplified_tilelayer_visibility_for_minimap() {
		Tile.SetLayerActive(3, false);
		Tile.SetLayerActive(8, false);
		Tile.SetLayerActive(11, false);
		Tile.SetLayerActive(12, false);
		Tile.SetLayerActive(14, false);
		Tile.SetLayerActive(13, true);
		Tile.SetLayerActive(15, true);
	}

	void set_proper_tilelayer_visibility() {
		Tile.SetLayerActive(3, true);
		Tile.SetLayerActive(8, true);
		Tile.SetLayerActive(11, true);
		// The darkness layer returns to is_lighting_layer_active rather than to true, so a map
		// without lighting stays without darkness.
		Tile.SetLayerActive(12, is_lighting_layer_active);
		Tile.SetLayerActive(14, true);
		Tile.SetLayerActive(13, false);
		Tile.SetLayerActive(15, false);
	}

	// The notes of the map view: the ways in and out the party has seen, and the people it knows here.
	void init_mapnotes() {
		// Rebuilt from scratch on each call and keyed by tile, so a later entry on the same tile
		// replaces an earlier one: an NPC there wins over a teleport point.
		mapnotes = new Dictionary<Int2, string>();
		for (int i = 0; i < themap.teleportpoints.Count; i++) {
			TeleportpointClass tp = themap.teleportpoints[i];
			if (!party.maptile_known(party.currentmap, tp.posx, tp.posy)) continue;
			string where = "ANOTHER PLACE HERE";
			// The default text stays when the target is this same map or an id outside map_data,
			// such as -1.
			if (tp.targetmap != party.currentmap && tp.targetmap > -1 && tp.targetmap < map_ref.map_data.Count) where = map_ref.map_data[tp.targetmap].mapdisplayname;
			mapnotes[new Int2(tp.posx, tp.posy)] = tp.designation + ": " + where;
		}
		for (int i = 0; i < NPC_ref.NPCs_data.Count; i++) {
			NPCclass npc = NPC_ref.NPCs_data[i];
			if (npc.mapid == party.currentmap && party.is_NPC_known(npc.mapid, npc.npcid)) mapnotes[new Int2(npc.posx, npc.posy)] = npc.displayname.ToUpper();
		}
	}

	void show_mapnote_info_and_panels() {
		// Needs an entry in party.mapknowledge for the current map; its count is the number of
		// known tiles shown.
		string notes = "MAP OF " + themap.mapdisplayname + ": " + party.mapknowledge[party.currentmap].Count + " TILES KNOWN";
		foreach (KeyValuePair<Int2, string> note in mapnotes) {
			// One line per note as "x,y TEXT", in the dictionary's enumeration order.
			notes += "\n" + note.Key.x + "," + note.Key.y + " " + note.Value;
		}
		MapNoteText.GetComponent<Text>().text = notes;
		MapNotePanel.SetActive(true);
	}

	void hide_mapnote_info_and_panels() {
		MapNotePanel.SetActive(false);
		mapmode_flipped_before = true;
	}

	void whiten_all_warpchoices_hide_all_panels() {
		WarpChoice_A_Btn.GetComponent<Image>().color = Color.white;
		WarpChoice_B_Btn.GetComponent<Image>().color = Color.white;
		WarpChoice_C_Btn.GetComponent<Image>().color = Color.white;
		PowerAPanel.SetActive(false);
		PowerBPanel.SetActive(false);
		PowerCPanel.SetActive(false);
	}

	// cogwheel_options: the save button is behind AllowSavePanel, the load button behind AllowLoadPanel
	public void OptionsBtn_clicked() {
		// A click while main clicks are forbidden only logs a warning; nothing opens.
		if (!accepting_mainBtn_clicks) {
			Debug.LogWarning("click on OPTIONS detected while mainclicks forbidden.");
			return;
		}
		Music_mgr.play_UIbeep_sound();
		// Any walk or run still in progress is stopped before the options open.
		clear_pathfinding_variables();
		MapOptionsPanel.SetActive(true);
		// Exactly one of the two panels is shown, matching the checks in SaveGameBtn_clicked and
		// LoadGameBtn_clicked: safety on allows saving, safety off allows loading.
		AllowSavePanel.SetActive(option_safety_on);
		AllowLoadPanel.SetActive(!option_safety_on);
		SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("options view");
	}

	public void AutosaveBtn_clicked() {
		SaveLoadScript settings = DM.GetComponent<SaveLoadScript>();
		// The new setting is written at once with save_overarching_data(false), so it holds even
		// if the game is not saved.
		settings.autosave_eachmap = !settings.autosave_eachmap;
		settings.save_overarching_data(false);
		Music_mgr.play_UIbeep_sound();
		if (settings.autosave_eachmap) {
			MessageText.GetComponent<Text>().text = "AUTOSAVE ON EACH MAP: ON";
		} else {
			MessageText.GetComponent<Text>().text = "AUTOSAVE ON EACH MAP: OFF";
		}
		counter_till_message_cleared = 9;
	}

	public void SaveGameBtn_clicked() {
		if (!option_safety_on) {
			Music_mgr.play_fail_sound();
			return;
		}
		SavingPopupPanel.SetActive(true);
		// Concatenating with string.Empty turns a null hint into an empty label text.
		SavingPopupHintLabel.GetComponent<Text>().text = string.Empty + Wiki_mgr.give_random_hint();
		// Nothing is saved here; the "saving" sequence is scheduled 0.1 s ahead and the popup
		// stays up until execute_savedata_command hides it.
		going_through_timed_sequence = true; sequencetrigger = Time.time + 0.1f; sequence_instructions = "saving";
	}

	public void LoadGameBtn_clicked() {
		if (option_safety_on) {
			Music_mgr.play_fail_sound();
			return;
		}
		LoadingPopupPanel.SetActive(true);
		LoadingPopupHintLabel.GetComponent<Text>().text = string.Empty + Wiki_mgr.give_random_hint();
		going_through_timed_sequence = true; sequencetrigger = Time.time + 0.1f; sequence_instructions = "loading";
	}

	void execute_savedata_command() {
		DM.GetComponent<SaveLoadScript>().save_game();
		SavingPopupPanel.SetActive(false);
		MessageText.GetComponent<Text>().text = "GAME SAVED.";
		counter_till_message_cleared = 9;
	}

	void execute_loaddata_command() {
		// The options panel closes whether or not loading works.
		MapOptionsPanel.SetActive(false);
		if (DM.GetComponent<SaveLoadScript>().load_game()) {
			// On success the loading popup is left up and the loaded map is entered at the loaded
			// party position.
			enter_tilemap_as_load(party.currentmap, party.posx, party.posy, false, true);
		} else {
			LoadingPopupPanel.SetActive(false);
			MessageText.GetComponent<Text>().text = "NO SAVED GAME FOUND.";
			counter_till_message_cleared = 9;
			// On failure the popup closes, a message shows and the key state goes back to walking.
			SceneMgr.GetComponent<SceneManagement>().change_key_state("walk view");
		}
	}
}
