/*
 * Handles the party's search-and-look interaction on the world map and applies quest-driven map
 * changes. execute_questtriggered_mapchanges walks the current map's entry impacts. When every
 * quest-status requirement of an impact holds, it updates quests, exhausts spawners, edits tiles
 * and changes teleport points and light sources. LookBtn_clicked puts the LOOK crosshair on layer
 * 14 and sets LOOK_crosshair_active, which SearchBtn_clicked reads later. SearchBtn_clicked then
 * resolves the crosshair tile against the info, secret and random-find layers in that priority.
 * Question-mark notifications added by set_new_notification make a search at that spot succeed
 * without a perception roll.
 */
using UnityEngine;
using UnityEngine.UI;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {    

    /// <summary>
    /// Uses themap, party and quest_ref as they stand at the call, so the party's current map and
    /// quest log must already be loaded. Impacts are handled in list order, so quests that an
    /// earlier impact opens or fulfils can satisfy the requirements of a later impact in the same
    /// pass.
    /// </summary>
    public void execute_questtriggered_mapchanges()
    {
        // Each impact is judged on its own: it starts as applicable and any failing requirement
        // list vetoes it. An impact whose requirement lists are all empty always applies.
        for (int i = 0; i < themap.impacts_on_mapentry.Count; i++)
        {
            // The working fields with the _eqtmc suffix are class-level state that is reused for
            // every impact and overwritten on each iteration, so no value carries over
            // meaningfully between impacts.
            oneimpact_eqtmc = themap.impacts_on_mapentry[i];
            //verify this impact is applicable
            bool trigger_impact_eqtmc = true;
            //quests that should be unknown
            to_be_unknown = oneimpact_eqtmc.quests_that_are_requirements_to_be_ungiven;
            // Every entry in a requirement list must match its status. The loops do not break on
            // the first failure, so all statuses are still queried, but one mismatch is enough to
            // clear the flag.
            for (int j = 0; j < to_be_unknown.Count; j++)
            {
                if (!party.what_is_queststatus(to_be_unknown[j]).Equals("unknown")) { trigger_impact_eqtmc = false; }
            }
            //quests that should be open
            to_be_open = oneimpact_eqtmc.quests_that_are_requirements_to_be_open;
            for (int j = 0; j < to_be_open.Count; j++)
            {
                if (!party.what_is_queststatus(to_be_open[j]).Equals("open")) { trigger_impact_eqtmc = false; }
            }
            //quests that should be fulfilled
            to_be_fulfilled = oneimpact_eqtmc.quests_that_are_requirements_to_be_completed_but_unrewarded;
            for (int j = 0; j < to_be_fulfilled.Count; j++)
            {
                if (!party.what_is_queststatus(to_be_fulfilled[j]).Equals("fulfilled")) { trigger_impact_eqtmc = false; }
            }
            //quests that should be rewarded
            to_be_rewarded = oneimpact_eqtmc.quests_that_are_requirements_to_be_rewarded;
            for (int j = 0; j < to_be_rewarded.Count; j++)
            {
                if (!party.what_is_queststatus(to_be_rewarded[j]).Equals("rewarded")) { trigger_impact_eqtmc = false; }
            }
            //quests that should be open or fulfilled, but not rewarded
            to_be_UNrewarded = oneimpact_eqtmc.quests_that_are_requirements_to_be_UNrewarded;
            for (int j = 0; j < to_be_UNrewarded.Count; j++)
            {
                // The statuses are compared against the exact strings unknown, open, fulfilled and
                // rewarded. For this list, a quest passes when it is open or fulfilled, so a quest
                // that is unknown or already rewarded vetoes the impact.
                if (!party.what_is_queststatus(to_be_UNrewarded[j]).Equals("open") & !party.what_is_queststatus(to_be_UNrewarded[j]).Equals("fulfilled")) { trigger_impact_eqtmc = false; }
            }
            //quests that need either status
            to_be_DONE_whether_or_not_rewarded = oneimpact_eqtmc.quests_that_are_requirements_to_be_completed_or_rewarded;
            for (int j = 0; j < to_be_DONE_whether_or_not_rewarded.Count; j++)
            {
                if (!party.what_is_queststatus(to_be_DONE_whether_or_not_rewarded[j]).Equals("rewarded") & !party.what_is_queststatus(to_be_DONE_whether_or_not_rewarded[j]).Equals("fulfilled")) { trigger_impact_eqtmc = false; }
            }
            // This list accepts open or unknown and rejects fulfilled or rewarded. It is the
            // mirror of the completed-or-rewarded list just above it.
            to_be_UNKNOWN_OR_OPEN = oneimpact_eqtmc.quests_that_are_requirements_to_be_NOT_completed_or_rewarded;
            for (int j = 0; j < to_be_UNKNOWN_OR_OPEN.Count; j++)
            {
                if (!(party.what_is_queststatus(to_be_UNKNOWN_OR_OPEN[j]).Equals("open") | party.what_is_queststatus(to_be_UNKNOWN_OR_OPEN[j]).Equals("unknown"))) { 
                    trigger_impact_eqtmc = false; 
                }
            }
            //APPLY mapentryimpact, if applicable
            if (trigger_impact_eqtmc)
            {
                //quests that should be rewarded as a result
                for (int j = 0; j < oneimpact_eqtmc.quests_this_rewards.Count; j++)
                {
                    // Element 0 of the returned pair is passed as the gold amount and element 1 as
                    // the experience amount. The current difficulty from SaveLoadScript is passed
                    // along with them.
                    rewards_eqtmc = quest_ref.what_is_gold_and_exp_gain_from_quest_reward(oneimpact_eqtmc.quests_this_rewards[j]);
                    party.update_partyquest_as_rewarded(oneimpact_eqtmc.quests_this_rewards[j], rewards_eqtmc[0], rewards_eqtmc[1], DM.GetComponent<SaveLoadScript>().what_is_difficulty());
                }
                //quests that should be fulfilled as a result
                for (int j = 0; j < oneimpact_eqtmc.quests_this_completes.Count; j++)
                {
                    // Quest updates run in a fixed order: reward, then fulfil, then open. If one
                    // quest id appears in several of these lists, the last step applied decides
                    // its final state.
                    party.update_quest_as_fulfilled(oneimpact_eqtmc.quests_this_completes[j], false);
                }
                //quests that should start/open/unlock taking effect
                for (int j = 0; j < oneimpact_eqtmc.quests_this_starts.Count; j++)
                {
                    party.register_new_quest_and_timestamp(oneimpact_eqtmc.quests_this_starts[j]);
                }
                //spawners that should deactivate
                if (oneimpact_eqtmc.deactivate_spawners)
                {
                    // Each entry is an index into themap.monsterspawners, not an id.
                    for (int j = 0; j < oneimpact_eqtmc.deactivate_what_spawners.Count; j++)
                    {
                        spawnerindex_eqtmc = oneimpact_eqtmc.deactivate_what_spawners[j];
                        // An index at or beyond the spawner count is skipped with a warning
                        // instead of throwing. For example, index 5 on a map with 5 spawners fails
                        // this check because the valid indexes run from 0 to 4.
                        if (themap.monsterspawners.Count > spawnerindex_eqtmc)
                        {
                            monskilledeverfromthisspawner_eqtmc = what_is_spawncount(party.currentmap, spawnerindex_eqtmc);
                            // The recorded group count is raised to maxever_spawnedgroups only
                            // when it is still below that value. A spawner that has already
                            // reached its maximum is left untouched, so running the impact again
                            // changes nothing.
                            if (monskilledeverfromthisspawner_eqtmc < themap.monsterspawners[spawnerindex_eqtmc].maxever_spawnedgroups)
                            {
                                party.override_spawnergroupkill(spawnerindex_eqtmc, themap.monsterspawners[spawnerindex_eqtmc].maxever_spawnedgroups);
                            }
                        }
                        else { Debug.LogWarning("deactivating more spawners than present: #" + spawnerindex_eqtmc); }
                    }
                }

                //als de eventual tile-change nu!
                if (oneimpact_eqtmc.changes_tiles)
                {
                    //tiles that should be removed
                    for (int j = 0; j < oneimpact_eqtmc.tiles_it_removes.Count; j++)
                    {
                        // Removal entries have the form layer x X x Y, separated by the letter x,
                        // for example "3x12x40" for layer 3 at (12,40). Removals run before
                        // placements, so a position that appears in both lists ends up with the
                        // new tile.
                        tiledata_eqtmc = oneimpact_eqtmc.tiles_it_removes[j].Split('x');
                        //layer, x,y
                        layerid_eqtmc = 0;
                        xcoord_eqtmc = 0;
                        ycoord_eqtmc = 0;
                        // The single & evaluates all three TryParse calls even after one fails.
                        // The coordinates are only used when all three succeed; otherwise the raw
                        // entry is logged as an error.
                        if ((int.TryParse(tiledata_eqtmc[0], out layerid_eqtmc)) & (int.TryParse(tiledata_eqtmc[1], out xcoord_eqtmc)) & (int.TryParse(tiledata_eqtmc[2], out ycoord_eqtmc)))
                        {
                            Tile.DeleteTile(new Int2(xcoord_eqtmc, ycoord_eqtmc), layerid_eqtmc);
                        }
                        else { Debug.LogError("un-parseable tile_remove data in mapentryimpact: " + oneimpact_eqtmc.tiles_it_removes[j]); }
                    }
                    //tiles that should be placed
                    for (int j = 0; j < oneimpact_eqtmc.tiles_it_sets.Count; j++)
                    {
                        // Placement entries carry five x-separated integers: layer, x, y, set id
                        // and tile id. An example is "2x10x20x10x25".
                        tiledata_eqtmc = oneimpact_eqtmc.tiles_it_sets[j].Split('x');
                        //layer, x,y,setid,tileid
                        layerid_eqtmc = 0;
                        xcoord_eqtmc = 0;
                        ycoord_eqtmc = 0;
                        setid_eqtmc = 0;
                        tileid_eqtmc = 0;
                        // As with removals, a placement is made only when all five fields parse.
                        if ((int.TryParse(tiledata_eqtmc[0], out layerid_eqtmc)) &
                            int.TryParse(tiledata_eqtmc[1], out xcoord_eqtmc) &
                            int.TryParse(tiledata_eqtmc[2], out ycoord_eqtmc) &
                            int.TryParse(tiledata_eqtmc[3], out setid_eqtmc) &
                            int.TryParse(tiledata_eqtmc[4], out tileid_eqtmc))
                        {
                            // The placement is written into the live SpriteTile map. Any trigger
                            // value is set separately below, and only for set 10.
                            Tile.SetTile(new Int2(xcoord_eqtmc, ycoord_eqtmc), layerid_eqtmc, new TileInfo(setid_eqtmc, tileid_eqtmc));
                            if (setid_eqtmc == 10) { //if this was a trigger tile, so we set the proper trigger data, so it can get its bitmask and has correct neighbor processing
                                trigger_eqtmc = 0;
                                // Each tile-id band maps to a trigger counting from 1. The bands
                                // are 0–11, 20–31, 40–51 and 160–171 giving 1–12, 60–83 giving
                                // 1–24, 100–107 giving 1–8, 120–126 giving 1–7, 140–143 giving
                                // 1–4, and 180–185 giving 1–6. For example, tile id 25 gives 25 −
                                // 19 = 6. An id outside every band, such as 15, leaves the trigger
                                // at 0, so it is logged and no trigger is set.
                                if ((tileid_eqtmc > -1) & (tileid_eqtmc < 12)) { trigger_eqtmc = tileid_eqtmc + 1; }
                                else if ((tileid_eqtmc > 19) & (tileid_eqtmc < 32)) { trigger_eqtmc = tileid_eqtmc - 19; }
                                else if ((tileid_eqtmc > 39) & (tileid_eqtmc < 52)) { trigger_eqtmc = tileid_eqtmc - 39; }
                                else if ((tileid_eqtmc > 59) & (tileid_eqtmc < 84)) { trigger_eqtmc = tileid_eqtmc - 59; }
                                else if ((tileid_eqtmc > 99) & (tileid_eqtmc < 108)) { trigger_eqtmc = tileid_eqtmc - 99; }
                                else if ((tileid_eqtmc > 119) & (tileid_eqtmc < 127)) { trigger_eqtmc = tileid_eqtmc - 119; }
                                else if ((tileid_eqtmc > 139) & (tileid_eqtmc < 144)) { trigger_eqtmc = tileid_eqtmc - 139; }
                                else if ((tileid_eqtmc > 159) & (tileid_eqtmc < 172)) { trigger_eqtmc = tileid_eqtmc - 159; }
                                else if ((tileid_eqtmc > 179) & (tileid_eqtmc < 186)) { trigger_eqtmc = tileid_eqtmc - 179; }
                                //Set the tile's trigger if a proper trigger id was detected
                                if (trigger_eqtmc > 0) { Tile.SetTrigger(new Int2(xcoord_eqtmc, ycoord_eqtmc), layerid_eqtmc, trigger_eqtmc); }
                                else { Debug.LogError("dynamically set tile from system set #10, tileid " + tileid_eqtmc + " but not within the expected ranges, so could not set trigger."); }
                            }
                        }
                        else { Debug.LogError("un-parseable tile_set data in mapentryimpact: " + oneimpact_eqtmc.tiles_it_sets[j]); }
                    }
                }
                else if (oneimpact_eqtmc.tiles_it_removes.Count + oneimpact_eqtmc.tiles_it_sets.Count > 0) { Debug.LogWarning("not requesting tile changes, but listing sets/removes: " + oneimpact_eqtmc.tiles_it_sets.Count + "/" + oneimpact_eqtmc.tiles_it_removes.Count); }

                //als de eventuele teleport-point-removals
                if (oneimpact_eqtmc.removes_teleportpoints)
                {
                    // Teleport removal entries use @ as the separator and hold just x@y.
                    for (int j = 0; j < oneimpact_eqtmc.teleports_it_removes.Count; j++)
                    {
                        tpdata_eqtmc = oneimpact_eqtmc.teleports_it_removes[j].Split('@');
                        xcoord_eqtmc = 100;
                        ycoord_eqtmc = 100;
                        //xcoord, ycoord
                        if ((int.TryParse(tpdata_eqtmc[0], out xcoord_eqtmc)) &
                            (int.TryParse(tpdata_eqtmc[1], out ycoord_eqtmc)))
                        {
                            // The loop walks backwards so that RemoveAt does not shift the next
                            // element past the index. Every teleport point at that exact position
                            // is removed, not only the first one.
                            for (int k = themap.teleportpoints.Count - 1; k > -1; k--)
                            {
                                if (themap.teleportpoints[k].posx == xcoord_eqtmc & themap.teleportpoints[k].posy == ycoord_eqtmc) { themap.teleportpoints.RemoveAt(k); }
                            }
                        }
                        else { Debug.LogError("un-parseable remove_tp data in mapentryimpact: " + oneimpact_eqtmc.teleports_it_removes[j]); }
                    }
                }
                else if (oneimpact_eqtmc.teleports_it_removes.Count > 0) { Debug.LogWarning("not requesting teleport point removals, but listing: " + oneimpact_eqtmc.teleports_it_removes.Count); }
                //als de eventuele teleport-point-adds
                if (oneimpact_eqtmc.adds_teleportpoints)
                {
                    for (int j = 0; j < oneimpact_eqtmc.teleports_it_adds.Count; j++)
                    {
                        // Add entries hold seven @-separated fields: x, y, dark flag, designation,
                        // target x, target y and target map. Field 3 is free text and is not
                        // validated.
                        tpdata_eqtmc = oneimpact_eqtmc.teleports_it_adds[j].Split('@');
                        xcoord_eqtmc = 100;
                        ycoord_eqtmc = 100;
                        targetx_eqtmc = 100;
                        targety_eqtmc = 100;
                        targetmap_eqtmc = 0;

                        //xcoord, ycoord, is_dark, designation, destination-xcoord, destination-ycoord, destination-map
                        if ((int.TryParse(tpdata_eqtmc[0], out xcoord_eqtmc)) &
                            (int.TryParse(tpdata_eqtmc[1], out ycoord_eqtmc)) &
                            ((tpdata_eqtmc[2].ToUpper().Equals("FALSE")) | (tpdata_eqtmc[2].ToUpper().Equals("TRUE"))) &
                            (int.TryParse(tpdata_eqtmc[4], out targetx_eqtmc)) &
                            (int.TryParse(tpdata_eqtmc[5], out targety_eqtmc)) &
                            (int.TryParse(tpdata_eqtmc[6], out targetmap_eqtmc)))
                        {
                            // The dark flag is accepted only as TRUE or FALSE in any letter case
                            // and is then stored as a bool.
                            themap.teleportpoints.Add(new TeleportpointClass(xcoord_eqtmc, ycoord_eqtmc, (tpdata_eqtmc[2].ToUpper().Equals("TRUE")), ("" + tpdata_eqtmc[3]), targetx_eqtmc, targety_eqtmc, targetmap_eqtmc));
                        }
                        else { Debug.LogError("un-parseable add_tp data in mapentryimpact: " + oneimpact_eqtmc.teleports_it_adds[j]); }
                    }
                }
                else if (oneimpact_eqtmc.teleports_it_adds.Count > 0) { Debug.LogWarning("not requesting teleport point adds, but listing: " + oneimpact_eqtmc.teleports_it_adds.Count); }


                // Light source adds follow the same pattern as the other changes. The boolean
                // switch gates the list, and a non-empty list with the switch off only logs a
                // warning.
                if (oneimpact_eqtmc.adds_lightsources)
                {
                    for (int j = 0; j < oneimpact_eqtmc.lightsources_it_adds.Count; j++)
                    {
                        // Light entries are x-separated as x, y and intensity. The reused
                        // tiledata_eqtmc array is simply overwritten here.
                        tiledata_eqtmc = oneimpact_eqtmc.lightsources_it_adds[j].Split('x');
                        xcoord_eqtmc = 0;
                        ycoord_eqtmc = 0;
                        intensity_eqtmc = 0;
                        if ((int.TryParse(tiledata_eqtmc[0], out xcoord_eqtmc)) &
                            (int.TryParse(tiledata_eqtmc[1], out ycoord_eqtmc)) &
                            (int.TryParse(tiledata_eqtmc[2], out intensity_eqtmc)))
                        {
                            // The new source is appended to themap.lightsources only. Nothing in
                            // this method recomputes lighting.
                            themap.lightsources.Add(new LightsourceClass(xcoord_eqtmc, ycoord_eqtmc, intensity_eqtmc));
                        }
                        else { Debug.LogError("un-parseable add_light data in mapentryimpact: " + oneimpact_eqtmc.lightsources_it_adds[j]); }
                    }
                }
                else if (oneimpact_eqtmc.lightsources_it_adds.Count > 0) { Debug.LogWarning("not requesting lightsource adds, but listing: " + oneimpact_eqtmc.lightsources_it_adds.Count); }
            }
        }
    }

    /// <summary>
    /// Resolves a search at the LOOK crosshair. The first non-empty layer in the order info (10),
    /// secret (6) and random-find (4) decides the outcome, so a tile with both info and secret
    /// content is treated as info only. Each branch that sets MessageText also sets
    /// counter_till_message_cleared to 9.
    /// </summary>
    public void SearchBtn_clicked()
    {
        // The difficulty is cached in a field because the detection formulas and the skill-gain
        // calls below both read it.
        difficulty = DM.GetComponent<SaveLoadScript>().what_is_difficulty();
        // The flag is read before StopLookBtn_clicked runs, so the decision reflects whether the
        // crosshair was active when the button was pressed.
        bool crosshair_was_active = LOOK_crosshair_active;
        StopLookBtn_clicked();
        if (crosshair_was_active)
        {
            // The three layers are read at last_set_LOOKcrosshair, the position the crosshair was
            // last placed at. The party position is not used.
            info_tile = Tile.GetTile(last_set_LOOKcrosshair, 10); //INFO layer
            secret_tile = Tile.GetTile(last_set_LOOKcrosshair, 6); //secret layer
            rdmfind_tile = Tile.GetTile(last_set_LOOKcrosshair, 4); //rdmfind layer
            // A tile value of -1 means the layer is empty at that position.
            if (info_tile.tile != -1)
            {
                //gather gain clues...
                Music_mgr.play_hmm_sound(false);
                // The trigger value on the info tile is the key into this map's look_texts
                // dictionary and related dictionaries.
                int look_id_eqtmc = Tile.GetTrigger(last_set_LOOKcrosshair, 10); //INFO layer
                //check lookid within this map's looktext dictionary
                if (map_ref.map_data[party.currentmap].look_texts.ContainsKey(look_id_eqtmc))
                {
                    // map_ref.map_data is indexed by party.currentmap here. Other branches use
                    // themap instead.
                    MessageText.GetComponent<Text>().text = map_ref.map_data[party.currentmap].look_texts[look_id_eqtmc];
                    // The value 9 is the same countdown used by every search message in this
                    // method.
                    counter_till_message_cleared = 9;

                    //check if there is a quest to be opened by this lookthing
                    if (map_ref.map_data[party.currentmap].look_quest_to_be_opened.ContainsKey(look_id_eqtmc))
                    {
                        //open the quest if it hasn't been opened yet
                        if (party.what_is_queststatus(map_ref.map_data[party.currentmap].look_quest_to_be_opened[look_id_eqtmc]).Equals("unknown"))
                        {
                            party.register_new_quest_and_timestamp(map_ref.map_data[party.currentmap].look_quest_to_be_opened[look_id_eqtmc]);
                        }
                    }
                    //check if this is a gold stealing event...
                    if ((party.currentmap == 76) & (look_id_eqtmc == 23) && party.partygold > 0)
                    {
                        Music_mgr.play_gold_sound();
                        // The loss is 1% of the gold, rounded down, then clamped to at least 1 and
                        // at most 1000. For 50000 gold the party loses 500; for 50 gold, 50/100 =
                        // 0 is raised to 1; for 200000 gold the loss is capped at 1000. The outer
                        // Max keeps the result from going below 0.
                        party.partygold = Mathf.Max(0, party.partygold - (Mathf.Max(1, (Mathf.Min(1000, party.partygold / 100)))));
                    }
                }
                else if (look_id_eqtmc > 9 & look_id_eqtmc < 13)
                {
                    //special stones/monuments!
                    if (party.what_is_queststatus(39).Equals("unknown")) //update this quest id number if you change any of the druid stones
                    {
                        //not at all enabled yet...
                        if (!party.what_is_queststatus(36).Equals("unknown"))
                        {
                            // This branch is reached only while quest 39 is still unknown and
                            // quest 36 is known. The outcome depends on quest 60 and then on
                            // whether any of the six party slots holds plclass 8.
                            if (party.what_is_queststatus(60).Equals("fulfilled") | party.what_is_queststatus(60).Equals("rewarded"))
                            {
                                SceneMgr.GetComponent<PopupManager>().popup_MapMood("You sense this monument has an intrinsic power, but you may need to learn about the geomancer guild first in order to activate druid stones.", false, string.Empty);
                                Music_mgr.play_hmm_sound(false);
                            }
                            else
                            {
                                // All six slots in players are checked, so the flag is true if at
                                // least one member has class 8.
                                bool hasdruid_eqtmc = false;
                                for (int i = 0; i < 6; i++)
                                {
                                    if (players[i].plclass == 8) { hasdruid_eqtmc = true; }
                                }
                                if (!hasdruid_eqtmc)
                                {
                                    SceneMgr.GetComponent<PopupManager>().popup_MapMood("You sense this monument has an intrinsic power you can use with Kratos' heart, but you may need to learn about the geomancer guild first in order to activate druid stones.", false, string.Empty);
                                    Music_mgr.play_hmm_sound(false);
                                }
                                else
                                {
                                    SceneMgr.GetComponent<PopupManager>().popup_MapMood("You sense this monument has an intrinsic power you can use with Kratos' heart, but you may need to learn about the geomancer guild first in order to activate druid stones.", false, string.Empty);
                                    Music_mgr.play_hmm_sound(false);
                                }
                            }
                        }
                        else
                        {
                            // This is the same class-8 scan as above, used when quest 36 is still
                            // unknown to choose between the two flavour texts.
                            bool hasdruid_eqtmc = false;
                            for (int i = 0; i < 6; i++) { if (players[i].plclass == 8) { hasdruid_eqtmc = true; } }
                            if (!hasdruid_eqtmc)
                            {
                                SceneMgr.GetComponent<PopupManager>().popup_MapMood("You sense this monument has an intrinsic power, but you cannot tell what it is or how to activate it. Old tales speak of druids using these monuments for their rituals.", false, string.Empty);
                                Music_mgr.play_hmm_sound(false);
                            }
                            else
                            {
                                SceneMgr.GetComponent<PopupManager>().popup_MapMood("Your druid knows that these monuments are part of powerful rituals and possess intrinsic abilities. It has yet to be revealed what these powers are, or how to activate them.", false, string.Empty);
                                Music_mgr.play_hmm_sound(false);
                            }
                        }
                    }
                    else
                    {
                        //load up the right monument alright...
                        int monumentindex_eqtmc = -1;
                        // Each pair of map id and look id selects a monument index from 1 to 12.
                        // Look ids 11 and 12 on the same map give different monuments. A pair not
                        // listed here leaves the index at -1.
                        if ((party.currentmap == 32 & look_id_eqtmc == 12) | (party.currentmap == 82 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 1; }
                        else if ((party.currentmap == 21 & look_id_eqtmc == 12) | (party.currentmap == 91 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 2; }
                        else if ((party.currentmap == 36 & look_id_eqtmc == 12) | (party.currentmap == 93 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 3; }
                        else if ((party.currentmap == 38 & look_id_eqtmc == 12) | (party.currentmap == 81 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 4; }
                        else if ((party.currentmap == 38 & look_id_eqtmc == 11) | (party.currentmap == 81 & look_id_eqtmc == 11)) { monumentindex_eqtmc = 5; }
                        else if ((party.currentmap == 0 & look_id_eqtmc == 12) | (party.currentmap == 67 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 6; }
                        else if ((party.currentmap == 0 & look_id_eqtmc == 11) | (party.currentmap == 67 & look_id_eqtmc == 11)) { monumentindex_eqtmc = 7; }
                        else if ((party.currentmap == 30 & look_id_eqtmc == 12) | (party.currentmap == 94 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 8; }
                        else if ((party.currentmap == 41 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 9; }
                        else if ((party.currentmap == 36 & look_id_eqtmc == 11) | (party.currentmap == 93 & look_id_eqtmc == 11)) { monumentindex_eqtmc = 10; }
                        else if ((party.currentmap == 21 & look_id_eqtmc == 11) | (party.currentmap == 91 & look_id_eqtmc == 11)) { monumentindex_eqtmc = 11; }
                        else if ((party.currentmap == 43 & look_id_eqtmc == 12) | (party.currentmap == 86 & look_id_eqtmc == 12)) { monumentindex_eqtmc = 12; }

                        if (monumentindex_eqtmc > -1)
                        {
                            // Monument quests are consecutive ids offset from 39. Index 1 uses
                            // quest 40 and index 12 uses quest 51.
                            int monumentquestid_eqtmc = 39 + monumentindex_eqtmc;
                            // A fulfilled monument quest blocks a second blessing. Any other
                            // status, including unknown, lets the blessing apply.
                            if (party.what_is_queststatus(monumentquestid_eqtmc).Equals("fulfilled"))
                            {
                                //already READ this monument
                                SceneMgr.GetComponent<PopupManager>().popup_MapMood("\nYou have already invoked this monument and received a blessing.\n\n", false, string.Empty);
                            }
                            else
                            {
                                //read message
                                string monumentmood_eqtmc = "You read the carvings and they start to glow! You receive a blessing:\n";
                                //apply effect switch
                                switch (monumentindex_eqtmc)
                                {
                                    // Each case adds a fixed amount to the same base stat of all
                                    // six party slots, with no cap, and appends a matching line to
                                    // the popup text.
                                    case 1: //(+5resiselec)
                                        monumentmood_eqtmc += "All players +5 resist lightning !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbasereselec += 5; }
                                        break;
                                    case 2: //(+5rescold)
                                        monumentmood_eqtmc += "All players +5 resist cold !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaserescold += 5; }
                                        break;
                                    case 3: //(+1str)
                                        monumentmood_eqtmc += "All players +1 strength !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseSTR += 1; }
                                        break;
                                    case 4: //(+5 eva)
                                        monumentmood_eqtmc += "All players +5 evasion !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseevade += 5; }
                                        break;
                                    case 5: //(+1 dex)
                                        monumentmood_eqtmc += "All players +1 dexterity !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseDEX += 1; }
                                        break;
                                    case 6: //(+5 spd)
                                        monumentmood_eqtmc += "All players +5 speed !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbasespeed += 5; }
                                        break;
                                    case 7: //(+5 respar)
                                        monumentmood_eqtmc += "All players +5 resist paralysis !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseresparal += 5; }
                                        break;
                                    case 8: //(+5 respois)
                                        monumentmood_eqtmc += "All players +5 resist poison !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaserespoison += 5; }
                                        break;
                                    case 9: //(+5 resmag)
                                        monumentmood_eqtmc += "All players +5 resist magic !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseresmagic += 5; }
                                        break;
                                    case 10: //(+5 resfir)
                                        monumentmood_eqtmc += "All players +5 resist fire !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseresfire += 5; }
                                        break;
                                    case 11: //(+5 rescrit)
                                        monumentmood_eqtmc += "All players +5 resist critical hits !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaserescrit += 5; }
                                        break;
                                    case 12: //(+5 resdrai)
                                        monumentmood_eqtmc += "All players +5 resist life draining !\n";
                                        for (int i = 0; i < 6; i++) { players[i].plbaseresdrain += 5; }
                                        break;
                                    default:
                                        Debug.LogWarning("untracked monument in map " + party.currentmap + ", lookid " + look_id_eqtmc);
                                        break;
                                }
                                // The insignia reward and the closing text are added for any index
                                // that got past the -1 check, after the stat switch.
                                monumentmood_eqtmc += "\nYou also find a set of stones in your inventory that wasn't there before.";
                                // The new item is added directly to party.partyinvitems. The
                                // weights and ranges passed to Insignialootclass are taken as
                                // given.
                                party.partyinvitems.Add(insignia_creator.create_insignia(new Insignialootclass("geomancer", 100, new Insignialootclass.boost_wish[] { new Insignialootclass.boost_wish(100, "random", -1, 4, 8), new Insignialootclass.boost_wish(50, "random", -1, 6, 10), new Insignialootclass.boost_wish(20, "random", -1, 9, 13), new Insignialootclass.boost_wish(100, "any_small"), new Insignialootclass.boost_wish(40, "any_small"), new Insignialootclass.boost_wish(15, "any_med") }), false));
                                SceneMgr.GetComponent<PopupManager>().popup_MapMood(monumentmood_eqtmc, false, string.Empty);
                                Music_mgr.play_levelup_sound();
                                // Marking the quest fulfilled is what makes the already-invoked
                                // check above catch the next attempt at this monument.
                                party.update_quest_as_fulfilled(monumentquestid_eqtmc, false);
                            }
                        }
                        else { Debug.LogWarning("untracked monument in map " + party.currentmap + ", lookid " + look_id_eqtmc); }
                    }
                }
                else
                {
                    // This is reached when the look id has no look text and is outside the 10–12
                    // monument range, such as a look id of 5 on a map that lacks key 5.
                    MessageText.GetComponent<Text>().text = "YOU CANNOT MAKE OUT ANY READABLE TEXT.";
                    Debug.LogWarning("map " + party.currentmap + " should have looktext for index " + look_id_eqtmc + " but hasn't.");
                    counter_till_message_cleared = 9;
                }
            }
           
            else if (secret_tile.tile != -1)
            {
                //we found something at the layer SECRET!
                int secretstrength_eqtmc = Tile.GetTrigger(last_set_LOOKcrosshair, 6); //secret layer

                // A secret that was already revealed at this map and position only shows a
                // message. No roll or skill gain happens.
                if (party.have_I_revealed_a_secret_here(party.currentmap, last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y)) { MessageText.GetComponent<Text>().text = "You see a previously discovered secret passage."; counter_till_message_cleared = 9; }
                else
                {
                    //not yet found, have we found it right now after having decided to search a tile with ?
                    bool found_secret_here_now = false;
                    // The loop compares the crosshair against every question-mark position shown.
                    // A match counts as an automatic find, with no roll.
                    for (int i = notifications_questionmarks_shown.Count, j = 0; j < i; j++) { if (last_set_LOOKcrosshair.x == notifications_questionmarks_shown[j].x & last_set_LOOKcrosshair.y == notifications_questionmarks_shown[j].y) { found_secret_here_now = true; } }
                    //not yet found, have we found it right now after having decided to search a tile WITHOUT ?, but with skill gain on perception
                    if (!found_secret_here_now) //== IN FIELD SKILL GAIN!
                    {
                        // The y component of the returned pair is used as the party's aggregate
                        // rating for skill 10.
                        int aggregate_perception_eqtmc = party.partyskill_highestpl_and_aggregate_rating(10).y;
                        // The secret tile's trigger value indexes secretpassage_difficulties
                        // directly, so the trigger must be a valid index into that collection.
                        int secret_passage_detection_rate_eqtmc = themap.secretpassage_difficulties[secretstrength_eqtmc];
                        // The base difficulty is scaled by 79 + 7 × difficulty percent. At
                        // difficulty 0 that is 79%, and at difficulty 3 it is 100%. For example, a
                        // base of 60 at difficulty 1 gives 60 × 86 / 100 = 51 with integer
                        // division.
                        int lowest_chance_to_find_eqtmc = 79 + (7 * difficulty);
                        secret_passage_detection_rate_eqtmc = (secret_passage_detection_rate_eqtmc * lowest_chance_to_find_eqtmc) / 100;
                        int outcomeperceptionfluctuation_eqtmc = calculate_perception_fluctuationoutcome(aggregate_perception_eqtmc, true);
                        // The roll result is raised to at least 2, so any scaled threshold of 1 or
                        // lower is always beaten.
                        outcomeperceptionfluctuation_eqtmc = Mathf.Max(outcomeperceptionfluctuation_eqtmc, 2);
                        // The roll must strictly exceed the threshold. Skill gain for skill 10
                        // happens only on a successful roll, not on a find granted by a question
                        // mark.
                        if (outcomeperceptionfluctuation_eqtmc > secret_passage_detection_rate_eqtmc) { party.check_for_skillgain_in_combined_skilluse(10, difficulty); found_secret_here_now = true; }
                        else { MessageText.GetComponent<Text>().text = "You notice nothing of interest."; counter_till_message_cleared = 9; }
                    }
                    // Both the question-mark route and the successful-roll route lead here.
                    if (found_secret_here_now)
                    {
                        Music_mgr.play_discovery_sound();
                        MessageText.GetComponent<Text>().text = "You discover a secret passage !";
                        counter_till_message_cleared = 9;
                        // Recording the reveal is what sends later searches at this spot to the
                        // previously-discovered message.
                        party.record_a_secret_being_revealed(party.currentmap, last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y);
                    }
                }
            }
            else if (rdmfind_tile.tile != -1)
            {
                //we found something at the layer RDMFIND!
                int rdmfindid_eqtmc = Tile.GetTrigger(last_set_LOOKcrosshair, 4); //rdmfind layer
                // A trigger of 0 or less, or one missing from rdmfind_specifics, is logged as an
                // error and yields nothing.
                if (rdmfindid_eqtmc > 0 & themap.rdmfind_specifics.ContainsKey(rdmfindid_eqtmc))
                {
                    //good dictionary indexing
                    if (party.have_I_looted_a_rdmfind_here(party.currentmap, last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y))
                    {
                        // This one map and id pair has its own already-looted text and skips the
                        // achievement check that other random finds re-run.
                        if (rdmfindid_eqtmc == 12 & party.currentmap == 59) { MessageText.GetComponent<Text>().text = "You look down upon Kratos' open chest, heart gone."; counter_till_message_cleared = 9; }
                        else
                        {
                            MessageText.GetComponent<Text>().text = "You previously found something here.  Now it is gone.";
                            counter_till_message_cleared = 9;
                            //post_loot_action!
                            ach_check = DM.GetComponent<SaveLoadScript>().check_after_random_treasure_found(party.currentmap, last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y);
                            // The achievement check runs again on every later search of a looted
                            // spot. A popup appears only when it returns a non-empty string.
                            if (!ach_check.Equals(string.Empty)) { SceneMgr.GetComponent<PopupManager>().popup_MapMood("ACHIEVEMENT MET:\n" + ach_check, false, "gold"); }
                        }
                    }
                    else
                    {
                        //not yet found, have we found it right now after having decided to search a tile with ?
                        bool found_secret_here_now = false;
                        // The question-mark auto-find works the same way as in the secret branch.
                        for (int i = notifications_questionmarks_shown.Count, j = 0; j < i; j++) { if (last_set_LOOKcrosshair.x == notifications_questionmarks_shown[j].x & last_set_LOOKcrosshair.y == notifications_questionmarks_shown[j].y) { found_secret_here_now = true; } }
                        //not yet found, have we found it right now after having decided to search a tile WITHOUT ?
                        if (!found_secret_here_now)
                        {
                            // The detection formula matches the secret branch, but the base
                            // difficulty comes from the find's difficulty_to_get.
                            int aggregate_perception_eqtmc = party.partyskill_highestpl_and_aggregate_rating(10).y;
                            int rdm_treasure_detection_rate_eqtmc = themap.rdmfind_specifics[rdmfindid_eqtmc].difficulty_to_get;
                            int lowest_chance_to_find_eqtmc = 79 + (7 * difficulty);
                            rdm_treasure_detection_rate_eqtmc = (rdm_treasure_detection_rate_eqtmc * lowest_chance_to_find_eqtmc) / 100;
                            int outcomeperceptionfluctuation_eqtmc = calculate_perception_fluctuationoutcome(aggregate_perception_eqtmc, true);
                            outcomeperceptionfluctuation_eqtmc = Mathf.Max(outcomeperceptionfluctuation_eqtmc, 2);
                            // Unlike the secret branch, no skill gain happens at this point. For
                            // regular finds it happens after looting, below.
                            if (outcomeperceptionfluctuation_eqtmc > rdm_treasure_detection_rate_eqtmc) { found_secret_here_now = true; }
                            else { MessageText.GetComponent<Text>().text = "You notice nothing of interest."; counter_till_message_cleared = 9; }
                        }
                        //loot it!
                        if (found_secret_here_now)
                        {
                            // The loot is recorded before any reward is handed out, so the spot
                            // counts as looted on every later search.
                            party.record_a_rdmfind_being_looted(party.currentmap, last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y);
                            //check for unique interest
                            if (rdmfindid_eqtmc == 12 & party.currentmap == 59) { SceneMgr.GetComponent<PopupManager>().popup_MapMood("You find Kratos' chest cracked open, and an odd-shaped blue object inside it. It feels powerful and magical, and you pick it up.\n<this is not an ordinary object, you need to discover more about it in order to use it>", false, "gold"); party.register_new_quest_and_timestamp(32); party.register_new_quest_and_timestamp(34); party.register_new_quest_and_timestamp(35); party.register_new_quest_and_timestamp(36); Music_mgr.play_levelup_sound(); }
                            else
                            {
                                // Skill gain here applies to both the question-mark and the roll
                                // route for regular finds.
                                party.check_for_skillgain_in_combined_skilluse(10, difficulty);
                                Music_mgr.stop_music();
                                Music_mgr.play_discovery_sound();
                                //post_loot_action!
                                ach_check = DM.GetComponent<SaveLoadScript>().check_after_random_treasure_found(party.currentmap, last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y);
                                if (!ach_check.Equals(string.Empty)) { SceneMgr.GetComponent<PopupManager>().popup_MapMood("ACHIEVEMENT MET:\n" + ach_check, false, "gold"); }
                                // give_loot receives the whole specifics entry for this find id.
                                give_loot(themap.rdmfind_specifics[rdmfindid_eqtmc]);
                            }
                        }
                    }
                }
                else { Debug.LogError("invalid rdmfind id: " + rdmfindid_eqtmc + " in map: " + party.currentmap); }
            }
            else
            { MessageText.GetComponent<Text>().text = "You notice nothing of interest."; counter_till_message_cleared = 9; }
        }
        else { Debug.LogWarning("Search button click noted with LOOK_crosshair_active inactive"); }

        // This runs after every search, whether or not anything was found.
        check_for_actionable_tiles(false);
    }

    /// <summary>
    /// Enters look mode and places the crosshair. A shown question mark has priority, then any info
    /// tile in the 3×3 block around the party, and otherwise the party's own tile.
    /// </summary>
    public void LookBtn_clicked()
    {
        // Pathing and walk UI are cleared first so that look mode starts without a pending move.
        clear_crosshair();
        clear_pathfinding_variables();
        clear_all_walkbuttons();
        StopLookBtn.SetActive(true);
        SearchBtn.SetActive(true);
        SceneMgr.GetComponent<SceneManagement>().change_key_active("search", true);
        LookModeactive = true;
        // The party position is the fallback target when neither rule below finds anything.
        last_set_LOOKcrosshair.x = party.posx;
        last_set_LOOKcrosshair.y = party.posy;
        looktarget_adjacent_lbc = false;
        // Only the first question mark in notifications_questionmarks_shown is used. When one
        // exists the info-tile scan is skipped, and looktarget_adjacent_lbc stays false.
        if (notifications_questionmarks_shown.Count > 0)
        {
            last_set_LOOKcrosshair.x = notifications_questionmarks_shown[0].x;
            last_set_LOOKcrosshair.y = notifications_questionmarks_shown[0].y;
        }
        else
        {
            //find infotiles around me
            for (int x_ctr_infotilefind = -1; x_ctr_infotilefind < 2; x_ctr_infotilefind++)
            {
                // The scan covers x and y offsets from -1 to 1, including the party's own tile.
                // Later hits overwrite earlier ones, so the last info tile in x-major order wins.
                // For example, with hits at (-1,0) and (1,1), the crosshair lands on (1,1).
                for (int y_ctr_infotilefind = -1; y_ctr_infotilefind < 2; y_ctr_infotilefind++)
                {
                    // Layer 10 is the info layer that SearchBtn_clicked checks first.
                    info_tile = Tile.GetTile(new Int2(x_ctr_infotilefind + party.posx, y_ctr_infotilefind + party.posy), 10);
                    if (info_tile.tile != -1)
                    {
                        last_set_LOOKcrosshair.x = x_ctr_infotilefind + party.posx;
                        last_set_LOOKcrosshair.y = y_ctr_infotilefind + party.posy;
                        // Only a hit from this scan triggers the automatic selection below.
                        looktarget_adjacent_lbc = true;
                    }
                }
            }
        }
        // The crosshair is drawn and LOOK_crosshair_active is set before the selection runs, so a
        // following search sees an active crosshair.
        show_green_LOOK_crosshair();
        // process_LOOK_selection runs immediately only for an info tile found next to the party.
        // Its second argument is false.
        if (looktarget_adjacent_lbc)
        {
            process_LOOK_selection(new Int2(last_set_LOOKcrosshair.x, last_set_LOOKcrosshair.y), false);
        }
        // The key state changes to look view as the final step, after the crosshair is in place.
        SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("look view");
    }

    /// <summary>
    /// Deletes the layer-14 tile only at the current last_set_LOOKcrosshair, so it must run before
    /// that position changes or the old crosshair tile stays on the map.
    /// </summary>
    void clear_LOOK_crosshair()
    {
        Tile.DeleteTile(last_set_LOOKcrosshair, 14);
        LOOK_crosshair_active = false;
    }
    /// <summary>
    /// This draws at the current position without removing any earlier crosshair.
    /// LOOK_crosshair_active is the flag SearchBtn_clicked reads.
    /// </summary>
    void show_green_LOOK_crosshair()
    {
        LOOK_crosshair_active = true;
        Tile.SetTile(last_set_LOOKcrosshair, 14, 11, 189);
    }
    /// <summary>
    /// Draws a notification marker on layer 3 and records its position. Question-mark positions
    /// later drive both the first crosshair target in LookBtn_clicked and the automatic finds in
    /// SearchBtn_clicked.
    /// </summary>
    void set_new_notification(Int2 pos, bool questionmark_not_exclamationmark)
    {
        // The position is appended without a duplicate check, so the same spot can appear more
        // than once in either list.
        if (questionmark_not_exclamationmark) { Tile.SetTile(pos, 3, 11, 183); notifications_questionmarks_shown.Add(pos); }
        else { Tile.SetTile(pos, 3, 11, 191); notifications_exclamationmarks_shown.Add(pos); }
    }
}
