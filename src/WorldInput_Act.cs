/*
 * Works out what the party can act on from its square and carries those actions out.
 * check_for_actionable_tiles rescans nearby tiles for closed doors, unlooted chests, NPCs and
 * usable tiles. It then draws marks on layer 3, shows the matching buttons and keys, and reads the
 * teleport point and warp powers. The lists it fills are the ones the execute methods index into.
 * When several targets fit, show_multibuttons offers one button per direction, and
 * MultiBtn_clicked acts on the chosen tile and rescans. Lock picking, loot hand-over and the
 * inventory and look-mode buttons complete the flow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;
using anon;

public partial class WorldInput : MonoBehaviour {

	// What the party can act on from where it stands: the buttons, the keys and the marks on the tiles around it.
	// from_map_entry: the map was just built, so no '?' or '!' of the last one is left.
	public void check_for_actionable_tiles(bool from_map_entry) {
		// The lock-picking bonus lasts only until the next rescan, which resets it here.
		unlockspellbenefit = 0;
		// On map entry the lists are emptied without deleting tiles, so the loop below has no
		// marks to remove.
		if (from_map_entry) {
			notifications_questionmarks_shown.Clear();
			notifications_exclamationmarks_shown.Clear();
			action_marks.Clear();
		}
		// Old marks are cleared from layer 3 before new ones are drawn, so marks never pile up as
		// the party moves.
		for (int i = 0; i < action_marks.Count; i++) {
			Tile.DeleteTile(action_marks[i], 3);
		}
		action_marks.Clear();
		// The loop runs backwards so that RemoveAt does not skip entries. A '?' is dropped once
		// the party is more than one tile away on either axis, or once its secret or find has been
		// taken here.
		for (int i = notifications_questionmarks_shown.Count - 1; i > -1; i--) {
			Int2 q = notifications_questionmarks_shown[i];
			bool left_behind = Mathf.Abs(q.x - party.posx) > 1 || Mathf.Abs(q.y - party.posy) > 1;
			if (left_behind || party.have_I_revealed_a_secret_here(party.currentmap, q.x, q.y) || party.have_I_looted_a_rdmfind_here(party.currentmap, q.x, q.y)) {
				Tile.DeleteTile(q, 3);
				notifications_questionmarks_shown.RemoveAt(i);
			}
		}
		// a passage found since the last look lets sight through now
		if (party.revealed_secrets.Count != secrets_seen_through) {
			// Comparing counts means any newly revealed secret triggers one visibility and
			// lighting refresh.
			secrets_seen_through = party.revealed_secrets.Count;
			update_visibility(1);
			update_lighting();
		}
		// Each passively_determine_* call replaces multichoice_reaction, so after these three
		// calls only the use choices remain in it. The determine_and_show_* methods re-run their
		// own scan before showing buttons.
		passively_determine_doorchest_multichoices();
		// Each kind gets its own mark tile number, and a spot already showing a '?' keeps it and
		// gets no mark.
		mark_actionable(openable_doors, 280);
		mark_actionable(openable_chests, 280);
		passively_determine_talk_multichoices();
		for (int i = 0; i < talkable_NPCs.Count; i++) {
			mark_actionable(new List<Int2> { new Int2(talkable_NPCs[i].x, talkable_NPCs[i].y) }, 240);
		}
		passively_determine_use_multichoices();
		mark_actionable(usable_tiles_pos, 200);
		affected_teleportpoint_index = -1;
		// If several points share the party's square, the last one found is used; -1 means none.
		for (int i = 0; i < themap.teleportpoints.Count; i++) {
			if (themap.teleportpoints[i].posx == party.posx && themap.teleportpoints[i].posy == party.posy) affected_teleportpoint_index = i;
		}
		// Action buttons appear only in walk view, not in look or map mode.
		bool walkview = !LookModeactive && !in_map_mode;
		OpenBtn.SetActive(walkview && openable_doors.Count + openable_chests.Count > 0);
		TalkBtn.SetActive(walkview && talkable_NPCs.Count > 0);
		UseBtn.SetActive(walkview && usable_tiles_pos.Count > 0);
		TeleportBtn.SetActive(walkview && affected_teleportpoint_index > -1);
		MapBtn.SetActive(walkview);
		if (affected_teleportpoint_index > -1) {
			TeleportBtnText.GetComponent<Text>().text = themap.teleportpoints[affected_teleportpoint_index].designation;
		}
		// Each key follows its button's activeSelf, so the keys must be set after the buttons
		// above.
		SceneManagement scene_mgr = SceneMgr.GetComponent<SceneManagement>();
		scene_mgr.change_key_active("open", OpenBtn.activeSelf);
		scene_mgr.change_key_active("talk", TalkBtn.activeSelf);
		scene_mgr.change_key_active("use", UseBtn.activeSelf);
		scene_mgr.change_key_active("enter or leave", TeleportBtn.activeSelf);
		for (int i = 0; i < DirBtns.Count; i++) {
			DirBtns[i].SetActive(walkview);
		}
		determine_warp_powers();
	}

	void mark_actionable(List<Int2> spots, int marktile) {
		for (int i = 0; i < spots.Count; i++) {
			if (notifications_questionmarks_shown.Contains(spots[i])) continue;
			// Spots are recorded in action_marks so that the next rescan deletes exactly these
			// tiles.
			Tile.SetTile(spots[i], 3, 10, marktile);
			action_marks.Add(spots[i]);
		}
	}

	// Zalaan teaches the mark (quest 63), Parnosz the way home (38), the druids the monuments (39).
	void determine_warp_powers() {
		// A power counts as taught once its quest status is anything other than "unknown";
		// any_WARP then holds 0 to 3.
		power_A = !party.what_is_queststatus(63).Equals("unknown");
		power_B = !party.what_is_queststatus(38).Equals("unknown");
		power_C = !party.what_is_queststatus(39).Equals("unknown");
		any_WARP = 0;
		if (power_A) any_WARP++;
		if (power_B) any_WARP++;
		if (power_C) any_WARP++;
	}

	void passively_determine_doorchest_multichoices() {
		openable_doors = new List<Int2>();
		openable_chests = new List<Int2>();
		multichoice_reaction = new Dictionary<int, multichoice_reactionClass>();
		// Nine directions are scanned here and in the use scan, eight in the talk scan.
		for (int d = 0; d < 9; d++) {
			Int2 off = direction_offset(d);
			Int2 pos = new Int2(party.posx + off.x, party.posy + off.y);
			if (Tile.GetTile(pos, 7).tile == -1) continue;
			int doorchestid = Tile.GetTrigger(pos, 7);
			// A trigger above 100 is chest trigger − 100, e.g. 104 → chest 4; a trigger from 2 to
			// 100 is a door looked up directly; 0 and 1 are neither. Each choice stores its list
			// position, which execute_open_door and execute_open_chest later take as their index.
			if (doorchestid > 100) {
				if (themap.chest_specifics.ContainsKey(doorchestid - 100) && !party.have_I_looted_a_chest_here(party.currentmap, pos.x, pos.y)) {
					multichoice_reaction[d] = new multichoice_reactionClass("chest", "open", openable_chests.Count);
					openable_chests.Add(pos);
				}
			} else if (doorchestid > 1 && themap.door_difficulties.ContainsKey(doorchestid) && !party.have_I_unlocked_a_door_here(party.currentmap, pos.x, pos.y)) {
				multichoice_reaction[d] = new multichoice_reactionClass("door", "open", openable_doors.Count);
				openable_doors.Add(pos);
			}
		}
	}

	void passively_determine_talk_multichoices() {
		talkable_NPCs = new List<coords_and_index>();
		multichoice_reaction = new Dictionary<int, multichoice_reactionClass>();
		int maxid = NPC_ref.max_NPCid_in_map(party.currentmap);
		for (int d = 0; d < 8; d++) {
			Int2 off = direction_offset(d);
			Int2 pos = new Int2(party.posx + off.x, party.posy + off.y);
			if (Tile.GetTile(pos, 9).tile == -1) continue;
			int npcid = Tile.GetTrigger(pos, 9);
			// Any other id, 0 included, is logged as undefined and gives no choice.
			if (npcid > 0 && npcid <= maxid) {
				multichoice_reaction[d] = new multichoice_reactionClass("NPC", "talk", talkable_NPCs.Count);
				talkable_NPCs.Add(new coords_and_index(pos.x, pos.y, npcid));
			} else {
				Debug.LogError("undefined NPCid in map " + party.currentmap + ": " + npcid);
			}
		}
	}

	void passively_determine_use_multichoices() {
		usable_tiles_pos = new List<Int2>();
		usable_tiles_info = new List<Usable_Tile_Specs>();
		multichoice_reaction = new Dictionary<int, multichoice_reactionClass>();
		for (int d = 0; d < 9; d++) {
			Int2 off = direction_offset(d);
			Int2 pos = new Int2(party.posx + off.x, party.posy + off.y);
			// map_usables is keyed by position, and its spec is stored alongside so that both
			// lists share indexes.
			if (map_usables.ContainsKey(pos)) {
				multichoice_reaction[d] = new multichoice_reactionClass("trigger", "use", usable_tiles_pos.Count);
				usable_tiles_pos.Add(pos);
				usable_tiles_info.Add(map_usables[pos]);
			}
		}
	}

	void determine_and_show_doorchest_multichoices() {
		passively_determine_doorchest_multichoices();
		show_multibuttons();
	}

	void determine_and_show_talk_multichoices() {
		passively_determine_talk_multichoices();
		show_multibuttons();
	}

	void determine_and_show_use_multichoices() {
		passively_determine_use_multichoices();
		show_multibuttons();
	}

	// One button for each choice, at its direction from the party, naming what it acts on.
	void show_multibuttons() {
		hide_multibuttons();
		// The dictionary key is the direction, which is also the index into MultiBtns, so
		// MultiBtns needs a button for every direction scanned.
		foreach (KeyValuePair<int, multichoice_reactionClass> choice in multichoice_reaction) {
			multichoice_reactionClass mc = choice.Value;
			string label = "USE ";
			if (mc.type.Equals("door")) {
				label = "OPEN THE DOOR";
			} else if (mc.type.Equals("chest")) {
				label = "OPEN THE CHEST";
			} else if (mc.type.Equals("NPC")) {
				// An NPC shows its appearance until the party knows it, then its display name.
				NPCclass npc = NPC_ref.give_NPC(party.currentmap, talkable_NPCs[mc.index].id);
				label = "TALK TO " + npc.appearance_if_never_spoken_to.ToUpper();
				if (party.is_NPC_known(party.currentmap, npc.npcid)) label = "TALK TO " + npc.displayname.ToUpper();
			} else {
				// Anything other than a door, chest or NPC is labelled from its layer 2 tile's
				// description: a fountain → "USE A FOUNTAIN".
				TileInfo used = Tile.GetTile(usable_tiles_pos[mc.index], 2);
				label += tile_parameters.give_tile_description(used.set, used.tile).ToUpper();
			}
			MultiBtns[choice.Key].SetActive(true);
			MultiBtns[choice.Key].GetComponent<Text>().text = label;
		}
		MessageText.GetComponent<Text>().text = "WHICH ONE? CLICK IT ON THE MAP OR CHOOSE BELOW.";
		counter_till_message_cleared = 9;
	}

	void hide_multibuttons() {
		for (int i = 0; i < MultiBtns.Count; i++) {
			MultiBtns[i].SetActive(false);
		}
	}

	public void MultiBtn_clicked(int direction) {
		// The buttons hide and the key state returns to walk view before the click check, so even
		// a refused click closes the choice.
		hide_multibuttons();
		SceneMgr.GetComponent<SceneManagement>().change_key_state("walk view");
		if (!accepting_mainBtn_clicks) {
			Debug.LogWarning("click on a choice detected while mainclicks forbidden.");
			return;
		}
		Int2 off = direction_offset(direction);
		check_and_action_on_adjacent_tileposition(new Int2(party.posx + off.x, party.posy + off.y));
		check_for_actionable_tiles(false);
	}

	void execute_open_door(int index) {
		if (index < 0 || index >= openable_doors.Count) {
			Debug.LogError("no openable door #" + index + " at map " + party.currentmap + " pos " + party.posx + " , " + party.posy);
			return;
		}
		Int2 pos = openable_doors[index];
		// The door's strength comes from its layer 7 trigger in door_difficulties; a negative
		// value marks a key door, e.g. −12 needs quest 12.
		int strength = themap.door_difficulties[Tile.GetTrigger(pos, 7)];
		if (strength < 0) {
			// a key door: the key is the quest -strength once the party has it
			if (party.what_is_queststatus(-strength).Equals("unknown")) {
				MessageText.GetComponent<Text>().text = "This door requires a key.  Which you don't have yet.";
				counter_till_message_cleared = 9;
				Music_mgr.play_fail_sound();
				return;
			}
			MessageText.GetComponent<Text>().text = "You open the door with your key!";
		} else {
			// A failed pick has already shown its message and sound, so nothing is recorded.
			if (!pick_the_lock(strength)) return;
			MessageText.GetComponent<Text>().text = "\nDoor unlocked!\n";
		}
		counter_till_message_cleared = 9;
		Music_mgr.play_nice_effect();
		// Recording the unlock drops this door from the next scan; visibility and lighting are
		// recomputed because the door's state changed.
		party.record_a_door_being_unlocked(party.currentmap, pos.x, pos.y);
		update_visibility(1);
		update_lighting();
	}

	void execute_open_chest(int index) {
		if (index < 0 || index >= openable_chests.Count) {
			Debug.LogError("no openable chest #" + index + " at map " + party.currentmap + " pos " + party.posx + " , " + party.posy);
			return;
		}
		Int2 pos = openable_chests[index];
		treasureclass chest = themap.chest_specifics[Tile.GetTrigger(pos, 7) - 100];
		// A difficulty of 0 or below opens the chest with no lock roll.
		if (chest.difficulty_to_get > 0 && !pick_the_lock(chest.difficulty_to_get)) return;
		// The chest is recorded as looted before the achievement check and the loot hand-over.
		party.record_a_chest_being_looted(party.currentmap, pos.x, pos.y);
		Music_mgr.play_discovery_sound();
		ach_check = DM.GetComponent<SaveLoadScript>().check_after_chest_opened(party.currentmap, pos.x, pos.y);
		if (!ach_check.Equals(string.Empty)) {
			SceneMgr.GetComponent<PopupManager>().popup_MapMood("ACHIEVEMENT MET:\n" + ach_check, false, "gold");
		}
		give_loot(chest);
	}

	// The nimblest living hand tries the lock; the miss tells how far off it was.
	bool pick_the_lock(int strength) {
		difficulty = DM.GetComponent<SaveLoadScript>().what_is_difficulty();
		// The lock's strength is scaled by the game difficulty: strength 50 at difficulty 3 → 50 ×
		// 100 / 100 = 50; at difficulty 0 → 50 × 79 / 100 = 39.
		int needed = (strength * (79 + 7 * difficulty)) / 100;
		int best_dex = 0;
		for (int i = 0; i < players.Count; i++) {
			// Only living members count; with nobody alive, best_dex stays 0.
			if (players[i].plhp > 0) best_dex = Mathf.Max(best_dex, players[i].plrealDEX);
		}
		int roll = calculate_perception_fluctuationoutcome(2 * best_dex, false) + unlockspellbenefit;
		// Success needs the roll to be strictly above needed, so a tie fails.
		if (roll > needed) return true;
		// The hint grows with the miss: needed 50 and roll 30 → gap 20 → "This looks very tough.";
		// a gap of 7 or less suggests a retry.
		int gap = needed - roll;
		string hint = "Might want to retry.";
		if (gap > 60) hint = "Way beyond your skills.";
		else if (gap > 40) hint = "Too tough for you.";
		else if (gap > 25) hint = "May be beyond your skills.";
		else if (gap > 15) hint = "This looks very tough.";
		else if (gap > 7) hint = "This looks tough.";
		if (unlockspellbenefit > 0) {
			MessageText.GetComponent<Text>().text = "You failed to pick the lock, despite magic boost. " + hint;
		} else {
			MessageText.GetComponent<Text>().text = "You failed to pick the lock. " + hint;
		}
		counter_till_message_cleared = 9;
		Music_mgr.play_fail_sound();
		return false;
	}

	public void StopLookBtn_clicked() {
		// LookModeactive is cleared before the rescan at the end, because the rescan shows the
		// walk-view buttons only outside look mode.
		LookModeactive = false;
		clear_LOOK_crosshair();
		StopLookBtn.SetActive(false);
		SearchBtn.SetActive(false);
		SceneMgr.GetComponent<SceneManagement>().change_key_active("search", false);
		SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("walk view");
		check_for_actionable_tiles(false);
	}

	// A chest or a find hands its items, gold and spellbooks to the inventory's loot view.
	void give_loot(treasureclass treasure) {
		List<Itemclass> items = new List<Itemclass>();
		for (int i = 0; i < treasure.items.Count; i++) {
			// Each item string must be name@condition, and the part after '@' becomes the item's
			// condition.
			string[] name_and_condition = treasure.items[i].Split('@');
			items.Add(item_creator.create_item(item_ref.index_of_baseitem(name_and_condition[0]), name_and_condition[1], true));
		}
		// Main clicks are switched off here before the loot view opens.
		accepting_mainBtn_clicks = false;
		clear_pathfinding_variables();
		// The gold goes to the party here, and the same amount is passed on to the loot view along
		// with a copy of the spellbook list.
		party.partygold += treasure.gold;
		SceneMgr.GetComponent<InventoryScreenHandler>().hand_over_loot(items, treasure.gold, new List<Int2>(treasure.spellbooks));
		SceneMgr.GetComponent<SceneManagement>().go_to_inventory(false, true, false);
	}

	public void InventoryBtn_clicked() {
		if (!accepting_mainBtn_clicks) {
			Debug.LogWarning("click on INVENTORY detected while mainclicks forbidden.");
			return;
		}
		Music_mgr.play_UIbeep_sound();
		clear_pathfinding_variables();
		hide_multibuttons();
		accepting_mainBtn_clicks = false;
		SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
		LoadingPopupPanel.SetActive(true);
		LoadingPopupHintLabel.GetComponent<Text>().text = string.Empty + Wiki_mgr.give_random_hint();
		// The inventory is not opened here. A timed sequence tagged inventory_noloot is set for
		// 0.1 s from now, while the loading popup shows a hint.
		going_through_timed_sequence = true; sequencetrigger = Time.time + 0.1f; sequence_instructions = "inventory_noloot";
	}

	void execute_playerinventory_noloot_command() {
		LoadingPopupPanel.SetActive(false);
		SceneMgr.GetComponent<SceneManagement>().go_to_inventory(false, false, false);
	}

	public void PowerNodeExit_clicked() {
		Music_mgr.play_UIbeep_sound();
		PowerNodePanel.SetActive(false);
		SceneMgr.GetComponent<SceneManagement>().change_key_state("walk view");
	}
}
