/*
 * Handles the world screen's buttons: the USE button and the tile or lever effects it fires, the
 * animated minimap view, the options and warp panels, and moving all party items into storage.
 * UseBtn_clicked checks the once-only and daily-reset rules against the party's use record and
 * passes a success flag to execute_USE_effect. That method either applies a party-wide effect or
 * checks a trigger's quest requirements, then flips quest states and calls
 * execute_questtriggered_mapchanges. The minimap runs as a staged sequence: the enter and leave
 * buttons set mapmode_stage and schedule a timed "mapmode" step, and each step of mapmode_update
 * moves the camera size and schedules the next one until the target is reached. Each warp writes
 * the party's map and position, then reloads the tilemap through enter_tilemap_as_load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {
    // trigger switches or useable tile effects? execute usable tile (once only or repeatable, daily reset)
	int when_last_used_ubc;
	/// <summary>
	/// With success false only nosuccesstext is shown, and nothing is recorded or changed. With
	/// success true, leverid -1 selects a static tile effect, and any other leverid is used as the
	/// key into the current map's trigger_specs. register_timereset_in_partydata decides whether
	/// this use is written to the party's use record, which UseBtn_clicked later reads for its
	/// once-only and daily checks. For levers, UseBtn_clicked passes false.
	/// </summary>
	public void execute_USE_effect(Usable_Tile_Specs specs, Int2 specs_pos, bool success, bool register_timereset_in_partydata) { // usable tiles meaning shop, autosave, warp, healing, ... NOT for map changes
		if (success) {
			if (specs.leverid == -1) { // effect of a static tile, as opposed to manipulating a trigger switch.
				// The power node branch skips the message, sound and use recording below, so
				// register_timereset_in_partydata has no effect for it.
				if (specs.effect.Equals("power node")) {
                    SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();  // prevents any buttons from being pressed while chinese puzzle open
                    PowerNodePanel.SetActive(true);
                    w_functions.prepare_powernode_view();
                }
                else {
					//who, general effects on entire party
					MessageText.GetComponent<Text>().text = "" + specs.successtext;
					// The failure branch sets the same counter value, so success and failure
					// messages share one lifetime.
					counter_till_message_cleared = 9;
					Music_mgr.play_nice_effect();
					// Recording happens before the effect is chosen, so even an effect name that
					// only hits the warning below counts as a use for later once-only and daily
					// checks.
					if (register_timereset_in_partydata) party.record_usable_tile_use(party.currentmap, specs_pos.x, specs_pos.y);
					if (specs.effect.Equals("mana refill")) {
						// Only the six fixed party slots are walked, and members with plhp of 0 or
						// less are skipped. For example, a dead member with plsp 0 keeps 0 while a
						// living one with plspmax 40 goes to 40.
						for (int k = 0;  k < 6; k++) {
							if (players[k].plhp > 0) players[k].plsp = players[k].plspmax; // mana is only rest by resting, the relevant action is mana, not spellcasting action.
						}
						w_functions.update_hpspdisplay();
					}
					else if (specs.effect.Equals("health refill")) {
						for (int k = 0;  k < 6; k++) {
							// Same living-only rule as the mana refill: plhp stays 0 for a dead
							// member, so this never revives anyone.
							if (players[k].plhp > 0) players[k].plhp = players[k].plhpmax;
						}
						w_functions.update_hpspdisplay();
					}
					else Debug.LogWarning("unknown outcome for non-trigger USE effect: " + specs.effect);
				}
			}
			else { // manipulation of trigger switches -- reversal possible or not.
                // The indexer needs leverid to exist in trigger_specs. UseBtn_clicked checks
                // ContainsKey before passing success true on its single-tile path.
                tr = map_ref.map_data[party.currentmap].trigger_specs[specs.leverid];
                // The flag starts true and any single quest in any of the six lists below can
                // clear it. The loops don't stop early, and empty lists impose nothing, so a
                // trigger with no requirements always passes.
                bool requirements_fulfilled_to_toggle = true;
                // These list fields are simply rebound to the trigger's own lists on each call and
                // are only read here.
                to_be_unknown = tr.quests_that_are_requirements_to_be_ungiven;
                for (int i = 0; i < to_be_unknown.Count; i++) {
                    if (!party.what_is_queststatus(to_be_unknown[i]).Equals("unknown")) requirements_fulfilled_to_toggle = false;
                }
                to_be_open = tr.quests_that_are_requirements_to_be_open;
                for (int i = 0; i < to_be_open.Count; i++) {
                    if (!party.what_is_queststatus(to_be_open[i]).Equals("open")) requirements_fulfilled_to_toggle = false;
                }
                to_be_fulfilled = tr.quests_that_are_requirements_to_be_completed_but_unrewarded;
                for (int i = 0; i < to_be_fulfilled.Count; i++) {
                    if (!party.what_is_queststatus(to_be_fulfilled[i]).Equals("fulfilled")) requirements_fulfilled_to_toggle = false;
                }
                to_be_rewarded = tr.quests_that_are_requirements_to_be_rewarded;
                for (int i = 0; i < to_be_rewarded.Count; i++) {
                    if (!party.what_is_queststatus(to_be_rewarded[i]).Equals("rewarded")) requirements_fulfilled_to_toggle = false;
                }
                to_be_UNrewarded = tr.quests_that_are_requirements_to_be_UNrewarded;
                for (int i = 0; i < to_be_UNrewarded.Count; i++) {
                    // A quest in the UNrewarded list passes when it is "open" or "fulfilled". The
                    // non-short-circuit & only means both status calls run; the result matches &&.
                    if (!party.what_is_queststatus(to_be_UNrewarded[i]).Equals("open") & !party.what_is_queststatus(to_be_UNrewarded[i]).Equals("fulfilled")) requirements_fulfilled_to_toggle = false;
                }
                to_be_DONE_whether_or_not_rewarded = tr.quests_that_are_requirements_to_be_completed_or_rewarded;
                for (int i = 0; i < to_be_DONE_whether_or_not_rewarded.Count; i++) {
                    // Here a quest passes when it is "rewarded" or "fulfilled", so "unknown" and
                    // "open" both block the toggle.
                    if (!party.what_is_queststatus(to_be_DONE_whether_or_not_rewarded[i]).Equals("rewarded") & !party.what_is_queststatus(to_be_DONE_whether_or_not_rewarded[i]).Equals("fulfilled")) requirements_fulfilled_to_toggle = false;
                }
                // On refusal no quest state changes and execute_questtriggered_mapchanges is not
                // reached. The player only sees refusal_text and hears the fail sound.
                if (!requirements_fulfilled_to_toggle) { // check for possible requirements to use PUZZLE LEVERS before proceeding:
                    SceneMgr.GetComponent<PopupManager>().popup_MapMood("" + tr.refusal_text, false, "");
                    Music_mgr.play_fail_sound();
                }
                else { // if it passed hte checks for use requirements, then operate the puzzle lever:
                    // The trigger's own questid acts as the switch. "open" means on, so using it
                    // again returns it to "unknown" when reversable. Any other status is
                    // registered anew as a start.
                    if (party.what_is_queststatus(tr.questid).Equals("open")) {
                        // For a non-reversable trigger whose quest is open, the quest stays open
                        // and only an error is logged.
                        if (!tr.reversable) Debug.LogError("error. allowing reversal of non-reversable trigger #" + specs.leverid + " in map " + party.currentmap);
                        else {
                            party.reset_quest_status_to_unknown(tr.questid);
                            if (!tr.working_text.Equals(string.Empty)) SceneMgr.GetComponent<PopupManager>().popup_MapMood("" + tr.working_text, false, "");
                            Music_mgr.play_spell_sound("explode");
                        }
                    }
                    else {
                        party.register_new_quest_and_timestamp(tr.questid); // aka "unknown" status switch is activated now.
                        if (!tr.working_text.Equals(string.Empty)) SceneMgr.GetComponent<PopupManager>().popup_MapMood("" + tr.working_text, false, "");
                        Music_mgr.play_spell_sound("explode");
                    }
                    // PART ONE singular: quests that are triggered that are single, not in group
                    for (int i = 0; i < tr.quests_this_toggles.Count; i++) {
                        // Each toggled quest flips between "open" and "unknown". For example, a
                        // quest that is open becomes unknown, and one that is unknown is
                        // registered and timestamped. Quests that are fulfilled or rewarded are
                        // only logged.
                        if (party.what_is_queststatus(tr.quests_this_toggles[i]).Equals("open")) {
                            party.reset_quest_status_to_unknown(tr.quests_this_toggles[i]);
                        }
                        else if (party.what_is_queststatus(tr.quests_this_toggles[i]).Equals("unknown")) {
                            party.register_new_quest_and_timestamp(tr.quests_this_toggles[i]); // aka "unknown" status switch is activated now.
                        }
                        else Debug.LogError("unsupported questid to be toggled: " + tr.quests_this_toggles[i]);
                    }

                    // The first two entries of rewards_eue are passed on with the save's
                    // difficulty setting. Each listed quest is marked rewarded in list order.
                    for (int i = 0; i < tr.quests_this_rewards.Count; i++) {
                        rewards_eue = quest_ref.what_is_gold_and_exp_gain_from_quest_reward(tr.quests_this_rewards[i]);
                        party.update_partyquest_as_rewarded(tr.quests_this_rewards[i], rewards_eue[0], rewards_eue[1], DM.GetComponent<SaveLoadScript>().what_is_difficulty());
                    }
                    // The lists apply in a fixed order: toggles, rewards, resets, completes,
                    // starts. A quest named in several lists ends in the state set by the last
                    // one, so a quest in both resets and starts ends registered.
                    for (int i = 0; i < tr.quests_this_resets_to_ungiven.Count; i++) {
                        party.reset_quest_status_to_unknown(tr.quests_this_resets_to_ungiven[i]);
                    }
                    for (int i = 0; i < tr.quests_this_completes.Count; i++) {
                        party.update_quest_as_fulfilled(tr.quests_this_completes[i], false);
                    }
                    for (int i = 0; i < tr.quests_this_starts.Count; i++) {
                        party.register_new_quest_and_timestamp(tr.quests_this_starts[i]);
                    }
                    // The optional trigger sound plays after the "explode" sound from the switch
                    // step above.
                    if (!tr.soundname.Equals(string.Empty)) Music_mgr.play_spell_sound(tr.soundname);
                    
                    // Reached only on the success path, after every quest edit above, so refused
                    // and failed uses never change the map.
                    execute_questtriggered_mapchanges();
				}
			}
		}
		else {
			// Failure shows nosuccesstext with no sound and no use recorded, so a refused
			// once-only tile can be tried again with the same result.
			MessageText.GetComponent<Text>().text = "" + specs.nosuccesstext;
			counter_till_message_cleared = 9;
        }
	}
	// USE button.
    public void UseBtn_clicked() {
        // The "use" key is switched off first, whatever the outcome. With exactly one usable tile
        // the effect runs directly, with more than one a choice panel opens, and with none only an
        // error is logged.
        if (accepting_mainBtn_clicks) {
            SceneMgr.GetComponent<SceneManagement>().change_key_active("use", false);
            if (usable_tiles_pos.Count == 1) {
                specs = usable_tiles_info[0];
                specs_pos = usable_tiles_pos[0];
                // The recorded use time is looked up for every single tile, levers included. A
                // value of -1 means no recorded use, and the once-only, daily and lever checks
                // below all read it.
                when_last_used_ubc = party.when_was_usable_tile_used_before(party.currentmap, usable_tiles_pos[0].x, usable_tiles_pos[0].y);
                // case a) singular usable tiles without trigger_switch attached, but possibly with once-only or max daily access.
                if (specs.leverid == -1) {
                    if (specs.once_only) {
                        // A once-only tile succeeds and is recorded only while no use is recorded.
                        // Any later click takes the failure path without recording.
                        if (when_last_used_ubc == -1) execute_USE_effect(specs, usable_tiles_pos[0], true, true);
                        else execute_USE_effect(specs, usable_tiles_pos[0], false, false);
                    }
                    else if (specs.needs_daily_reset) {
                        // A use is refused when one is recorded and it lies strictly after
                        // totalgametime - 240. For example, at totalgametime 1000 a last use at
                        // 800 is refused (800 > 760), while one at 760 is allowed. The -1 check
                        // keeps a never-used tile allowed early on: at totalgametime 100, -1 >
                        // -140 would otherwise refuse it.
                        if ((when_last_used_ubc > party.totalgametime - 240) & (when_last_used_ubc != -1)) execute_USE_effect(specs, usable_tiles_pos[0], false, false);
                        else execute_USE_effect(specs, usable_tiles_pos[0], true, true);
                    }
                    else execute_USE_effect(specs, usable_tiles_pos[0], true, true);
                }
                // case b) attached trigger_switch existing in map file singletons:
                else if (map_ref.map_data[party.currentmap].trigger_specs.ContainsKey(specs.leverid)) {
                    // Levers never record a use through execute_USE_effect (the last argument is
                    // false). So the already-used branch depends only on what
                    // when_was_usable_tile_used_before returns for this position.
                    tr = map_ref.map_data[party.currentmap].trigger_specs[specs.leverid];
                    if ((!tr.reversable) && (when_last_used_ubc != -1)) {
                        Debug.LogWarning("i thought this was never possible, non-reversable trigger that was already on, clicked ...");
                        // The already-used path shows already_used_text and plays the fail sound,
                        // and no quest state changes.
                        SceneMgr.GetComponent<PopupManager>().popup_MapMood("" + tr.already_used_text, false, "");
                        Music_mgr.play_fail_sound();
                    }
                    else execute_USE_effect(specs, specs_pos, true, false);
                }
                // What can possibly be here now? A lever trigger without a switch attached in the trigger - support missing.
                else {
                    // A lever id missing from the map's trigger_specs only produces a popup, a
                    // warning and a sound, with no state changes.
                    SceneMgr.GetComponent<PopupManager>().popup_MapMood("You try to operate the lever but it seems the developer forgot to make this do anything useful. Please tell him about trigger #" + specs.leverid + " in map #" + party.currentmap , false, "");
                    Debug.LogWarning("no trigger support, trigger #" + specs.leverid + " in map #" + party.currentmap);
                    Music_mgr.play_hmm_sound(false);
                }
            }
            else if (usable_tiles_pos.Count > 1) {
                // Buttons are hidden and keys locked before the choice panel is built. The "use"
                // key switched off above stays off on this path too.
                hide_multibuttons();
                SceneMgr.GetComponent<SceneManagement>().set_safety_key_state(); // prevents any buttons from being pressed while the multiuse panel is open
                determine_and_show_use_multichoices();
            }
            else Debug.LogError("USE button clicked but no entries in list.  map: " + party.currentmap + " and party pos: " + party.posx + " , " + party.posy);
        }
        else Debug.LogWarning("click on USE detected while mainclicks forbidden.");
    }
    /// <summary>
    /// Flip_camsize_once saves the current size in mapmode_quickflipstartcamsize before jumping to
    /// the target, and Flip_camsize_back restores that saved size. They must run in that order,
    /// which the two quickflip stages of mapmode_update keep.
    /// </summary>
    void Flip_camsize_once(float quicktarget) {
		mapmode_quickflipstartcamsize = TheCamera.GetComponent<Camera>().orthographicSize;
		TheCamera.GetComponent<Camera>().orthographicSize = quicktarget;
	}
	void Flip_camsize_back() {
		TheCamera.GetComponent<Camera>().orthographicSize = mapmode_quickflipstartcamsize;
        // Also hides the recall popup, which MapBtn_clicked only shows when mapmode_flipped_before
        // is false.
        RecallingMapPopupPanel.SetActive(false);
	}

    
    // navi_activity: MAP button (minimap to see known area of map)
    public void MapBtn_clicked() {
        SceneMgr.GetComponent<SceneManagement>().set_framerate(-1);
        SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
        clear_pathfinding_variables();
        clear_all_walkbuttons();
        clear_crosshair();
        // Main clicks stay off for the whole map view. They are turned back on only when the
        // "return_to_normal" stage in mapmode_update reaches its target size.
        clear_all_specialbuttons(); accepting_mainBtn_clicks = false;
        in_map_mode = true;
        if (!mapmode_flipped_before) {
            RecallingMapPopupPanel.SetActive(true);
            RecallingMapPopupHintLabel.GetComponent<Text>().text = "" + Wiki_mgr.give_random_hint();
        }
        // construct_mapview also starts the game-time and real-time clocks that mapmode_update
        // compares to measure render lag.
        construct_mapview();
        mapmode_stage = "quickflipin_before_zooming";
        // The target camera size starts at 22 and drops to 14 when zoom is restricted. When
        // performance scaling is on, it becomes anchor plus tracker instead, overriding both. For
        // example, an anchor of 18 with a tracker of -2 gives 16.
        mapmode_targetcamsize = 22;
        if (DM.GetComponent<SaveLoadScript>().mapzoom_restricted) mapmode_targetcamsize = 14;
        if (SceneMgr.GetComponent<SceneManagement>().scale_map_performance) mapmode_targetcamsize = camsize_for_map_anchorvalue + DM.GetComponent<SaveLoadScript>().map_performance_tracker;
        // The map view position starts at the party's tile.
        mapmode_currentx = party.posx; mapmode_currenty = party.posy;
        set_next_mapmode_timeinterval();
        show_mapmode_buttons();
        init_mapnotes();
        LOS_script.add_mapnotes_to_map(mapnotes);
        show_mapnote_info_and_panels();
    }
    /// <summary>
    /// Hiding Zoom and Map while showing the exit button marks map view; show_all_specialbuttons
    /// reverses each of the three, and the two are used on entering and leaving.
    /// </summary>
    void clear_all_specialbuttons() {
        ZoomBtn.SetActive(false);
        MapBtn.SetActive(false);
        ExitMapBtn.SetActive(true);
    }
    void show_all_specialbuttons() {
        ZoomBtn.SetActive(true);
        MapBtn.SetActive(true);
        ExitMapBtn.SetActive(false);
    }

    void hide_mapmode_buttons() {
        // Leaving map view only restores the walk layout of the directional buttons; entering
        // forces them visible for panning.
        resize_directional_buttons();
    }
    void show_mapmode_buttons() {
        force_show_dirbuttons_for_mapview();
    }
    List<Int2> give_teleportpoints() {
        // The list has one point per entry in themap.teleportpoints, in the same order, carrying
        // only the x and y positions.
        List<Int2> points = new List<Int2>();
        int count = themap.teleportpoints.Count;
        for (int i = 0; i < count; i++) {
            points.Add(new Int2(themap.teleportpoints[i].posx, themap.teleportpoints[i].posy));
        }
        return points;
    }
    void construct_mapview() {
        // Both clocks are captured here so mapmode_update can subtract the game-time span from the
        // real-time span once zooming ends.
        timecapture_map_start = Time.time; realtimecapture_map_start = Time.realtimeSinceStartup;
        set_simplified_tilelayer_visibility_for_minimap();
        // The mask uses the party's knowledge of the current map, the full-map cheat flag, the
        // party tile and the teleport points.
        LOS_script.mask_wholemap_as_minimap_using_knowledge(party.mapknowledge[party.currentmap], CHEATMODE_fullmap, party.posx, party.posy, give_teleportpoints());
    }
    void clean_up_tilemap_after_mapmode() { // also called when user goes from one map to another while in mapview.
        // Removes the tile in layer 13 at the party position before normal layer visibility is
        // restored.
        Tile.DeleteTile(new Int2(party.posx, party.posy), 13);
        set_proper_tilelayer_visibility();
    }
    void set_next_mapmode_timeinterval() {
        // Each mapmode step schedules the next one 0.02 seconds ahead under the "mapmode"
        // instruction. A stage that reaches its target doesn't call this, which is how the tween
        // stops.
        going_through_timed_sequence = true; sequencetrigger = Time.time + 0.02f;
        sequence_instructions = "mapmode";
    }
    public void more_zoomout_mapmode() {

        Debug.LogError("this should not be called...");
        // Logs an error on each call before recomputing the target.
        mapmode_targetcamsize = Mathf.Max(50.0f * 100.0f, mapmode_targetcamsize * 1.1f) / 100.0f;
        mapmode_stage = "reach_zoomtarget";
        set_next_mapmode_timeinterval();
    }
    public void more_zoomin_mapmode() {
        // Each zoom-in click shrinks the target by 10 percent, capped at 30. For example, a target
        // of 22 becomes 19.8, and a target of 40 becomes 30 rather than 36.
        mapmode_targetcamsize = Mathf.Min(30.0f, mapmode_targetcamsize * 0.9f);
        mapmode_stage = "reach_zoomtarget";
        set_next_mapmode_timeinterval();
    }
    void mapmode_update() {
        current_camsize_mu = TheCamera.GetComponent<Camera>().orthographicSize;
        // On a first map open the stages run in this order: jump straight to the target size,
        // restore the old size on the next step while keys are locked, then tween. When
        // mapmode_flipped_before is true, the quickflipin stage goes straight to the tween branch
        // below.
        if (mapmode_stage.Equals("quickflipin_before_zooming") & !mapmode_flipped_before) {
            Flip_camsize_once(mapmode_targetcamsize);
            mapmode_stage = "quickflipback_before_zooming";
            set_next_mapmode_timeinterval();
        }
        else if (mapmode_stage.Equals("quickflipback_before_zooming") & !mapmode_flipped_before) {
            Flip_camsize_back();
            mapmode_stage = "reach_zoomtarget";
            set_next_mapmode_timeinterval();
            SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("map view"); // prevents any buttons from being pressed during tween down from fast zoom.
        }
        // assuming ordinary tween control up to the current target, whatever it may be.
        else if (mapmode_stage.Equals("reach_zoomtarget") | ((mapmode_stage.Equals("quickflipin_before_zooming")) & mapmode_flipped_before)) {
            var_mu = mapmode_targetcamsize - current_camsize_mu;
            // The step is a tenth of the current size times three, capped at 3, and signed toward
            // the target. For example, a size of 5 with target 22 gives a difference of 17 and a
            // step of +1.5, while a size of 12 gives a step of +3.
            stepsize_mu = Mathf.Min(30.0f, current_camsize_mu * 3.0f) / 10.0f;
            nextstep_mu = stepsize_mu * (var_mu / Mathf.Abs(var_mu));
            // The tween ends when the remaining distance is within one step. Because var_mu <
            // 0.01f also holds whenever the target is below the current size, any zoom toward a
            // smaller size snaps there in one step.
            if ((Mathf.Abs(var_mu) < nextstep_mu + 0.01f) | var_mu < 0.01f) {
                current_camsize_mu = mapmode_targetcamsize;
                timecapture_map_end = Time.time; realtimecapture_map_end = Time.realtimeSinceStartup;
                // The render lag is real elapsed time minus game elapsed time. For example, 3.2
                // seconds real against 1.0 game gives 2.2, which lowers the tracker by 1.
                float renderlag = realtimecapture_map_end - realtimecapture_map_start - (timecapture_map_end - timecapture_map_start);
                
                string changedetails = "";
                if (SceneMgr.GetComponent<SceneManagement>().scale_map_performance) {
                    int change_before = DM.GetComponent<SaveLoadScript>().map_performance_tracker;
                    int change_after = change_before;
                    // A lag above 5 lowers the tracker by 3, above 2 lowers it by 1, below 0.7
                    // raises it by 2, and below 1.1 raises it by 1. A lag from 1.1 to 2 leaves it
                    // unchanged, and the result is clamped to -10..3. For example, a tracker of 2
                    // with a lag of 0.5 gives 4, clamped to 3.
                    if (renderlag > 5.0f) { change_after = change_after - 3; if (change_after < -10) change_after = -10; }
                    else if (renderlag > 2.0f) { change_after = change_after - 1; if (change_after < -10) change_after = -10; }
                    else if (renderlag < 0.7f) { change_after = change_after + 2; if (change_after > 3) change_after = +3; }
                    else if (renderlag < 1.1f) { change_after = change_after + 1; if (change_after > 3) change_after = +3; }

                    // Only the first finished zoom while done_the_appstart_mapscale_config is
                    // false saves the new tracker. Later zooms compute change_after but only
                    // report it.
                    if (!done_the_appstart_mapscale_config) {
                        done_the_appstart_mapscale_config = true;
                        changedetails = "\nEnd zoom was " + mapmode_targetcamsize + " which leads to camera adjustment changed from " + change_before + " to " + change_after;
                        DM.GetComponent<SaveLoadScript>().map_performance_tracker = change_after; DM.GetComponent<SaveLoadScript>().save_overarching_data(false);
                    }
                    else {
                        changedetails = "\nEnd zoom was " + mapmode_targetcamsize + " but this is NOT after fresh app start so may just be re-opened map...";
                    }
                    SceneMgr.GetComponent<SceneManagement>().set_framerate(10);
                }
                // The popup is diagnostic only and shows the timings and tracker change computed
                // above.
                if (SceneMgr.GetComponent<SceneManagement>().show_delay_popup) SceneMgr.GetComponent<PopupManager>().popup_MapMood("Map view took: " + (realtimecapture_map_end - realtimecapture_map_start) + "sec\nInternal interval thinks " + (timecapture_map_end - timecapture_map_start) + "sec.\nMap sprite display lag is " + renderlag + ", with map_restriction set to: " + DM.GetComponent<SaveLoadScript>().mapzoom_restricted + "." + changedetails, false, "");
            }
            else {
                current_camsize_mu = current_camsize_mu + nextstep_mu;
                set_next_mapmode_timeinterval();
            }
            TheCamera.GetComponent<Camera>().orthographicSize = current_camsize_mu;
        }

        // final return 
        else if (mapmode_stage.Equals("return_to_normal")) {
            // The return target follows zoomed_in, choosing between the zoomed-in and zoomed-out
            // walk sizes.
            mapmode_targetcamsize = what_is_zoomedin_camsize();
            if (!zoomed_in) mapmode_targetcamsize = what_is_zoomedout_camsize();
            var_mu = mapmode_targetcamsize - current_camsize_mu;
            // A fixed step of 1.5 is used, or 3 above size 15. For example, going from 12 to a
            // target of 16 steps to 13.5, then 15, and with 1 left (under 1.51) it snaps to 16.
            stepsize_mu = 1.5f;
            if (current_camsize_mu > 15.0f) stepsize_mu = 3.0f;
            nextstep_mu = stepsize_mu * (var_mu / Mathf.Abs(var_mu));
            if ((Mathf.Abs(var_mu) < nextstep_mu + 0.01f) | Mathf.Abs(var_mu) < 0.01f) {
                current_camsize_mu = mapmode_targetcamsize;
                // Only when the return zoom ends does walk mode come back: map mode flag, buttons,
                // tilemap clean-up, actionable tiles, main clicks, party sprite and a framerate of
                // 20.
                in_map_mode = false; hide_mapmode_buttons(); hide_mapnote_info_and_panels();
                clean_up_tilemap_after_mapmode();
                show_all_specialbuttons(); check_for_actionable_tiles(false);
                accepting_mainBtn_clicks = true;
                w_functions.draw_party();
                set_mapwalk_framerate();
            }
            else {
                current_camsize_mu = current_camsize_mu + nextstep_mu;
                set_next_mapmode_timeinterval();
            }
            TheCamera.GetComponent<Camera>().orthographicSize = current_camsize_mu;
        }
    }
    void set_mapwalk_framerate() {
        SceneMgr.GetComponent<SceneManagement>().set_framerate(20);
    }
    public void Leave_mapmode_Btn_clicked() {
        // Leaving only sets the stage and schedules a step. The actual restoration happens in
        // mapmode_update once the camera reaches the walk size.
        mapmode_stage = "return_to_normal";
        set_tileposition(party.posx, party.posy, false);
        set_next_mapmode_timeinterval();
        hide_mapmode_buttons();
        Music_mgr.play_UIbeep_sound(); SceneMgr.GetComponent<SceneManagement>().change_key_state("walk view");
    }
    // cogwheel_options: exit
    public void backfrom_cogwheelmenu() {
        // Lighting is rebuilt before the party is redrawn and keys return to "walk view", and then
        // the panel closes and the walk framerate is restored.
        try_and_reset_lighting_after_change();
        w_functions.draw_party();
        SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("walk view");
        MapOptionsPanel.SetActive(false); set_mapwalk_framerate();
    }

    // activates below function
    public void try_and_reset_lighting_after_change() {
        daylightoff_processed = false; clear_visibility_overrides();
        update_visibility(1); // update_visiblity ONLY redos text with amount of viewrays cast for player location. invisibilty must be OFF as overlay/negative lighting is thrown out the window by the overlay.
        update_lighting();
    }
    
    public void deactivate_optionsafety() {
        // Each call flips the safety flag. When safety is on the save panel shows and the load
        // panel hides, and when it is off the reverse.
        option_safety_on = !option_safety_on;
        AllowSavePanel.SetActive(option_safety_on);
        AllowLoadPanel.SetActive(!option_safety_on);
    }
    // transform: leave
    public void ask_WorldMgr_to_Take_all_party_items() {
        // Public entry point that forwards to the private routine below.
        take_all_the_parties_items();
    }
    void take_all_the_parties_items() { // would not be able to get stolen, can be done in either view
        // Six players times twelve equipment slots are walked. Only slots whose tracker reads
        // "filled" are stored as strings and then destroyed from that player's equipment.
        for (int i = 0; i < 6; i++) {
            for (int j = 0; j < 12; j++) {
                if (players[i].playerequipmenttracker[j].Equals("filled")) {
                    party.store_itemstorage_string_and_increment_storagecounter(DM.GetComponent<SaveLoadScript>().give_string_version_of_item(players[i].playerequipment[j]), true, false);
                    SceneMgr.GetComponent<InventoryScreenHandler>().execute_equipped_item_destruction_from_external(i, j, false);
                }
            }
        }
        // Both lists are drained from the front, storing index 0 before removing it. Each pass
        // shortens the list by one, so an empty list skips the loop and a list of five takes five
        // passes.
        while (party.partyinvitems.Count > 0) {
            party.store_itemstorage_string_and_increment_storagecounter(DM.GetComponent<SaveLoadScript>().give_string_version_of_item(party.partyinvitems[0]), false, true); // skipping equipped arg == true.
            party.partyinvitems.RemoveAt(0);
        }
        while (party.partystashitems.Count > 0) {
            party.store_itemstorage_string_and_increment_storagecounter(DM.GetComponent<SaveLoadScript>().give_string_version_of_item(party.partystashitems[0]), false, false); // skipping eq and invitem args
            party.partystashitems.RemoveAt(0);
        }
    }

    // MONSTERBTN under SAVELOADMENU highly debug functions board .. highly
    void clean_memory() {
        // Unused assets are unloaded first, and then a full garbage collection runs.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Debug.Log("memory collected.");
    }
    public void testclicker() {
        Debug.Log("click on test margin");
    }

    void show_chosen_monumentWarp() {
        // Everything is hidden or blanked first and revealed only when both indexes check out, so
        // an invalid index leaves the warp button hidden.
        MonumentWarpBtn.SetActive(false);
        MonumentCounterText.GetComponent<Text>().text = "";
        MonumentMinusBtn.SetActive(false);
        MonumentPlusBtn.SetActive(false);
        if (monuments_known_and_their_game_index.Count > monument_known_index_chosen) {
            int actual_id = monuments_known_and_their_game_index[monument_known_index_chosen];
            // actual_id values come from warp_choice_clicked as 1 to 12, so monument_location_text
            // needs more entries than the highest id.
            if (monument_location_text.Count > actual_id) {
                MonumentLocationText.GetComponent<Text>().text = "" + monument_location_text[actual_id];
                MonumentWarpBtn.SetActive(true);
                // The counter is shown 1-based. For example, index 0 of 3 known shows "#1 OF #3
                // KNOWN", with minus hidden and plus shown.
                MonumentCounterText.GetComponent<Text>().text = "#" + (monument_known_index_chosen + 1) + " OF #" + monuments_known_and_their_game_index.Count + " KNOWN";
                MonumentMinusBtn.SetActive(monument_known_index_chosen > 0);
                MonumentPlusBtn.SetActive(monuments_known_and_their_game_index.Count - 1 > monument_known_index_chosen) ;
            }
            else {
                Debug.LogWarning("invalid index for mon_locationtexts: " + actual_id); MonumentLocationText.GetComponent<Text>().text = "invalid index for mon_locationtexts: " + actual_id;
            }   
        }
        else {
            Debug.LogWarning("invalid index of known monuments: " + monument_known_index_chosen + " vs. array of knowns.Count of " + monuments_known_and_their_game_index.Count);
        }
    }
    public void Monument_PlusBtn_clicked() {
        // Uses the same bound as the plus button's visibility, so a click at the last entry
        // changes nothing.
        if (monuments_known_and_their_game_index.Count - 1 > monument_known_index_chosen) {
            monument_known_index_chosen++;
            show_chosen_monumentWarp();
        }
}
    public void Monument_MinusBtn_clicked() {
        // Stops at index 0, matching the minus button being hidden there.
        if (monument_known_index_chosen > 0) {
            monument_known_index_chosen--;
            show_chosen_monumentWarp();
        }

    }
    public void WarpPowerC_warpnow() {
        if (monuments_known_and_their_game_index.Count > monument_known_index_chosen) {
            int actual_id = monuments_known_and_their_game_index[monument_known_index_chosen];
            // No fade is used when the monument lies on the current map. The id field of
            // monument_coords is the destination map.
            bool map_fade = true; if (party.currentmap == monument_coords[actual_id].id) map_fade = false;
            party.posx = monument_coords[actual_id].x;
            party.posy = monument_coords[actual_id].y;
            // The map is set before placename is read, because the lookup needs the new map index.
            party.currentmap = monument_coords[actual_id].id;
            party.placename = map_ref.map_data[party.currentmap].mapdisplayname + "";
            clearmonstergroups();
            Music_mgr.play_spell_sound("teleport");
            SceneMgr.GetComponent<PopupManager>().hide_all_panels();
            enter_tilemap_as_load(party.currentmap, party.posx, party.posy, map_fade, false);
            MapOptionsPanel.SetActive(false);
        }
        else Debug.LogWarning("invalid index of known monuments: " + monument_known_index_chosen + " vs. array of knowns.Count of " + monuments_known_and_their_game_index.Count);
    }
    // ================= WARP PANEL MAIN BUTTONS

    public void warp_choice_clicked(int choice) {
        // Each choice first resets all tabs and panels, highlights its own button cyan and shows
        // its panel only when that power is known. Choices outside 0 to 2 only log an error.
        Music_mgr.play_turnpage_sound();
        if (choice == 0) {
            whiten_all_warpchoices_hide_all_panels();
            WarpChoice_A_Btn.GetComponent<Image>().color = Color.cyan;
            if (power_A) {
                PowerSourceText.GetComponent<Text>().text = "AS ZALAAN TAUGHT YOU, YOU CAN:";
                // The mark counts as valid only when its map index lies from 0 to map_data.Count -
                // 1. Otherwise the warp button stays hidden.
                if ((party.teleportpointset[0] > -1) & (map_ref.map_data.Count > party.teleportpointset[0])) { //valid location like monuments too are supposed to have.
                    PowerAMarkLocationText.GetComponent<Text>().text = "" + map_ref.map_data[party.teleportpointset[0]].mapdisplayname; PowerAMarkLocationText2.GetComponent<Text>().text = "";
                    PowerAWarpBtn.SetActive(true);
                }
                else { // reset of memory overwrote actual mark still set in party data.
                    PowerAMarkLocationText.GetComponent<Text>().text = "NO LONGER ACCESSIBLE"; PowerAMarkLocationText2.GetComponent<Text>().text = "(RANDOM MAP RESET)";
                    PowerAWarpBtn.SetActive(false);
                }
            }
            else {
                PowerSourceText.GetComponent<Text>().text = "NO-ONE TAUGHT YOU THIS POWER YET."; PowerAMarkLocationText2.GetComponent<Text>().text = "";
                PowerAWarpBtn.SetActive(false);
            }
            PowerAPanel.SetActive(power_A);
        }
        else if (choice == 1) {
            whiten_all_warpchoices_hide_all_panels();
            WarpChoice_B_Btn.GetComponent<Image>().color = Color.cyan;
            if (power_B) {
                PowerSourceText.GetComponent<Text>().text = "AS PARNOSZ TAUGHT YOU, YOU CAN:";
            }
            else {
                PowerSourceText.GetComponent<Text>().text = "NO-ONE TAUGHT YOU THIS POWER YET.";
            }
            PowerBPanel.SetActive(power_B);
        }
        else if (choice == 2) {
            whiten_all_warpchoices_hide_all_panels();
            WarpChoice_C_Btn.GetComponent<Image>().color = Color.cyan;
            if (power_C) {
                PowerSourceText.GetComponent<Text>().text = "AS THE DRUIDS TAUGHT YOU, YOU CAN:";
                monuments_known_and_their_game_index = new List<int>();
                // The list is rebuilt on every visit. Quests 40 to 51 with status "fulfilled"
                // become entries i - 39, so quest 40 maps to 1 and quest 51 to 12, while a
                // "rewarded" quest is not listed.
                for (int i = 40; i < 52; i++) {
                    if (party.what_is_queststatus(i).Equals("fulfilled")) monuments_known_and_their_game_index.Add(i-39);
                }
                if (monuments_known_and_their_game_index.Count > 0) {
                    // The selection resets to the first known entry each time the tab opens.
                    monument_known_index_chosen = 0;
                    show_chosen_monumentWarp();
                }
                else { // initial states empty
                    MonumentLocationText.GetComponent<Text>().text = "NONE INVOKED YET"; MonumentWarpBtn.SetActive(false); MonumentCounterText.GetComponent<Text>().text = "";
                    MonumentMinusBtn.SetActive(false);
                    MonumentPlusBtn.SetActive(false);
                }
            }
            else {
                PowerSourceText.GetComponent<Text>().text = "NO-ONE TAUGHT YOU THIS POWER YET.";
            }
            PowerCPanel.SetActive(power_C);
        }
        else Debug.LogError("unsupported Kratos power choice: #" + choice);          
    }
    // ================== WARP SPELL A
    // reset teleport mark to current position
    public void WarpPowerA_set_new_mark() {
        Music_mgr.play_nice_effect();
        // Slots 0, 1 and 2 hold map, x and y. Re-running choice 0 afterwards refreshes the label
        // and the warp button with the new mark.
        party.teleportpointset[0] = party.currentmap;
        party.teleportpointset[1] = party.posx;
        party.teleportpointset[2] = party.posy;
        warp_choice_clicked(0);
    }

    public void WarpPowerA_go_to_mark() {
        // Jumping requires a map index from 0 to map_data.Count - 1, and x and y each from 0 to
        // 249. For example, a mark of (3, 250, 10) is rejected with the fail sound.
        if ((party.teleportpointset[0] > -1) & (party.teleportpointset[0] < map_ref.map_data.Count) & (party.teleportpointset[1] > -1) & (party.teleportpointset[1] < 250) & (party.teleportpointset[2] > -1) & (party.teleportpointset[2] < 250)) {
            bool map_fade = true; if (party.currentmap == party.teleportpointset[0]) map_fade = false;
            party.posx = party.teleportpointset[1];
            party.posy = party.teleportpointset[2];
            party.currentmap = party.teleportpointset[0];
            party.placename = map_ref.map_data[party.currentmap].mapdisplayname + "";
            clearmonstergroups();
            Music_mgr.play_spell_sound("teleport");
            SceneMgr.GetComponent<PopupManager>().hide_all_panels();
            enter_tilemap_as_load(party.currentmap, party.posx, party.posy, map_fade, false);
            MapOptionsPanel.SetActive(false);
        }
        else {
            Debug.LogError("invalid teleport_WARP_mark: map " + party.teleportpointset[0] + ", x " + party.teleportpointset[1] + ", y " + party.teleportpointset[2]);
            Music_mgr.play_fail_sound();
        }
    }

    // ================== WARP SPELL B
    public void WarpPowerB_go_to_shelter() {
        // The destination is fixed, and fade is skipped only when the party is already on map 2.
        bool map_fade = true; if (party.currentmap == 2) map_fade = false;
        party.posx = 86; party.posy = 112; party.currentmap = 2;
        party.placename = map_ref.map_data[party.currentmap].mapdisplayname + "";
        clearmonstergroups();
        Music_mgr.play_spell_sound("teleport");
        SceneMgr.GetComponent<PopupManager>().hide_all_panels();
        enter_tilemap_as_load(party.currentmap, party.posx, party.posy, map_fade, false);
        MapOptionsPanel.SetActive(false);
    }
    public void WarpPowerB_go_to_castle() {
        bool map_fade = true;
        // When quest 60 is "fulfilled" or "rewarded" the first destination is used. Any other
        // status sends the party to the second.
        if ((party.what_is_queststatus(60).Equals("fulfilled")) | (party.what_is_queststatus(60).Equals("rewarded"))) { //quest not victory punishment = finished by default, or not yet there.
            if (party.currentmap == 76) map_fade = false;
            party.posx = 123; party.posy = 83; party.currentmap = 76; // Inside Queensroom #2
        }
        else { // victory punishment occured, and still has to be returned to sender.
            if (party.currentmap == 23) map_fade = false;
            party.posx = 30; party.posy = 220; party.currentmap = 23; // first home after victory-punishment.
        }
        party.placename = map_ref.map_data[party.currentmap].mapdisplayname + "";
        clearmonstergroups();
        Music_mgr.play_spell_sound("teleport");
        SceneMgr.GetComponent<PopupManager>().hide_all_panels();
        enter_tilemap_as_load(party.currentmap, party.posx, party.posy, map_fade, false);
        MapOptionsPanel.SetActive(false);
    }
    
	// ======================= EXIT BUTTONS

    public void WarpExitBtn_clicked() { WarpPanel.SetActive(false); }
    // ============================= WARP VIEWS/PAGE TURNS
    void show_warp_choices() {
        // The opening tab is the first known power in A, B, C order. When none is known an error
        // is logged and tab 0 opens anyway.
        int start_choice = 0;
        if (!power_A) {
            if (power_B) start_choice = 1;
            else if (power_C) start_choice = 2;
            else Debug.LogError("tried all 3 Kratos powers but none are available, how did it get to this screen?");
        }
        warp_choice_clicked(start_choice);
    }
    public void warpBtn_clicked() {
        // With any_WARP below 1 only the fail sound plays and the panel stays closed.
        if (any_WARP < 1) {
            Music_mgr.play_fail_sound();
        }
        else {
            show_warp_choices();
            WarpPanel.SetActive(true);
        }
    }

}
