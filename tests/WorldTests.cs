/*
 * Plays the world map of a new game through a built Scene: walking by taps, look and search,
 * doors, chests, NPCs, usable tiles, teleports, rest, time and map-mode powers, checked through
 * place text, messages, party data and tiles. Each test begins with start, which points
 * Application.persistentDataPath at a fresh folder before building the scene, and Dispose restores
 * the path and deletes the folder; the assembly-wide setting that runs tests one at a time keeps
 * this shared path from being swapped by two tests at once. stand puts the party straight on a
 * tile so a test can skip walking there. A monster group is added by appending one entry to each
 * of the four parallel mgr lists.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SpriteTile;
using Xunit;

public class WorldTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder, named by a fresh
    /// Guid under the temp path.
    /// </summary>
    readonly string savefolder = Path.Combine(Path.GetTempPath(), "worldtests", Guid.NewGuid().ToString());
    /// <summary>
    /// Captured when the instance is constructed, before start replaces the path, so Dispose can
    /// put it back.
    /// </summary>
    readonly string usual_folder = Application.persistentDataPath;

    public void Dispose()
    {
        Application.persistentDataPath = usual_folder;
        // A test that never saved leaves no folder, hence the check; the true argument deletes the
        // folder's contents too.
        if (Directory.Exists(savefolder)) {
            Directory.Delete(savefolder, true);
        }
    }

    // A new game on the start map, its save files in a folder of its own.
    Scene start(int seed)
    {
        // Set before Scene.build, so anything the scene writes goes to this test's folder.
        Application.persistentDataPath = savefolder;
        Scene scene = Scene.build();
        // Seeding right after the build makes later random outcomes repeatable for a given seed.
        scene.run("seed " + seed);
        scene.wait(0.3f);
        return scene;
    }

    static string text(GameObject go)
    {
        return go.GetComponent<Text>().text;
    }

    static Partyclass party(Scene scene)
    {
        return scene.get<Gamedata>().party_data;
    }

    static Playerclass player(Scene scene, int pl)
    {
        return scene.get<Gamedata>().player_data[pl];
    }

    // the party stands at x, y of its map, as after a step
    static void stand(Scene scene, int x, int y)
    {
        party(scene).posx = x;
        party(scene).posy = y;
        scene.get<WorldInput>().return_to_map();
    }

    static string popup(Scene scene)
    {
        // MapMoodText holds the popup text that the monument, lever and rest checks read.
        return text(scene.get<PopupManager>().MapMoodText);
    }

    [Fact]
    public void start_shows_the_start_map_in_walk_view_with_hp_and_sp()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        Assert.Equal("THE VALE 8,6", text(world.PlaceText));
        Assert.Equal("walk view", scene.get<SceneManagement>().key_state);
        // HPSPTexts index 0 and 5 hold the first and sixth players' lines.
        Assert.Equal("Gareth HP 34/34 SP 0/0", text(scene.get<WorldFunctions>().HPSPTexts[0]));
        Assert.Equal("Oskar HP 20/20 SP 14/14", text(scene.get<WorldFunctions>().HPSPTexts[5]));
        Assert.Equal(new TileInfo(11, 0), Tile.GetTile(new Int2(8, 6), 8));
        Assert.True(world.OpenBtn.activeSelf);
        Assert.False(world.RestingPanel.activeSelf);
    }

    [Fact]
    public void a_tap_walks_step_by_step_clears_messages_and_refuses_blacked_out_tiles()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        // A tap on 20,14 leaves the party at x 8 after a second; in look mode the same tile
        // answers YOU CAN'T SEE THERE.
        scene.run("tap 20 14");
        scene.wait(1f);
        Assert.Equal(8, party(scene).posx);
        world.LookBtn_clicked();
        scene.run("tap 20 14");
        Assert.Equal("YOU CAN'T SEE THERE.", text(world.MessageText));
        world.StopLookBtn_clicked();
        // A tap clears MessageText at once and walks one tile per step: after 0.05 s x is 9, after
        // a second the party is at 12,6, and smalltimecount has counted the 4 steps from 8 to 12.
        scene.run("tap 12 6");
        Assert.Equal(string.Empty, text(world.MessageText));
        scene.wait(0.05f);
        Assert.Equal(9, party(scene).posx);
        scene.wait(1f);
        Assert.Equal("THE VALE 12,6", text(world.PlaceText));
        Assert.Equal(4, party(scene).smalltimecount);
        // A tap on 17,7 moves nothing; the place stays 12,6.
        scene.run("tap 17 7");
        scene.wait(1f);
        Assert.Equal("THE VALE 12,6", text(world.PlaceText));
    }

    [Fact]
    public void look_describes_monsters_npcs_tiles_and_doors_only_in_sight()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        Partyclass p = party(scene);
        stand(scene, 9, 7);
        // A group is one index across the four parallel lists, so each list gets exactly one
        // entry.
        p.mgrposx.Add(11); p.mgrposy.Add(6); p.mgrTypename.Add("rats"); p.mgrspawner.Add(-1);
        world.LookBtn_clicked();
        scene.run("tap 11 6");
        Assert.Equal("You see a pack of rats.", text(world.MessageText));
        // The NPC on 9,8 is described without a name until record_NPC_as_known(0, 1); after that
        // the same tap names Parnosz.
        scene.run("tap 9 8");
        Assert.Equal("You see an old man leaning on a staff.", text(world.MessageText));
        p.record_NPC_as_known(0, 1);
        scene.run("tap 5 8");
        Assert.Equal("You see a fountain.", text(world.MessageText));
        scene.run("tap 9 8");
        Assert.Equal("You see Parnosz, an old man leaning on a staff.", text(world.MessageText));
        scene.run("tap 7 5");
        Assert.Equal("You see a door. Could be locked.", text(world.MessageText));
        // 15,9 is out of sight from 9,7, and an empty tile gives the nothing-of-interest line.
        scene.run("tap 15 9");
        Assert.Equal("YOU CAN'T SEE THERE.", text(world.MessageText));
        scene.run("tap 10 10");
        Assert.Equal("You see nothing of interest.", text(world.MessageText));
    }

    [Fact]
    public void search_reads_signs_invokes_monuments_once_and_finds_passages_and_treasure()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        Partyclass p = party(scene);
        stand(scene, 5, 9);
        world.LookBtn_clicked();
        // In look mode a single tap on the sign both shows its text and opens quest 37.
        scene.run("tap 4 10");
        Assert.StartsWith("NOTICE: THE NORTH GATE", text(world.MessageText));
        Assert.Equal("open", p.what_is_queststatus(37));

        stand(scene, 14, 5);
        world.LookBtn_clicked();
        // Before quest 39 is registered the monument only shows the druid hint; after it, one
        // invocation adds 5 speed (base 105), appends the insignia at the old inventory count and
        // fulfills quest 45.
        scene.run("tap 13 4");
        Assert.StartsWith("Your druid knows", popup(scene));
        p.register_new_quest_and_timestamp(39);
        int items = p.partyinvitems.Count;
        world.LookBtn_clicked();
        scene.run("tap 13 4");
        Assert.Contains("All players +5 speed !", popup(scene));
        Assert.Equal(105, player(scene, 0).plbasespeed);
        Assert.Equal("geomancer insignia", p.partyinvitems[items].itemname);
        Assert.Equal("fulfilled", p.what_is_queststatus(45));
        // A second invocation is refused and speed stays 105.
        world.LookBtn_clicked();
        scene.run("tap 13 4");
        Assert.Contains("You have already invoked this monument", popup(scene));
        Assert.Equal(105, player(scene, 0).plbasespeed);

        // a roll: no perception finds nothing, a keen eye the passage
        stand(scene, 17, 6);
        // In look mode the first tap on a tile describes it and a second tap on the same tile
        // searches it; with player 3's plskills[10] at 0 the search fails and 17,7 stays
        // unwalkable, at 100 it opens the passage.
        player(scene, 3).plskills[10] = 0;
        world.LookBtn_clicked();
        scene.run("tap 17 7");
        Assert.Equal("You see a stone wall.", text(world.MessageText));
        scene.run("tap 17 7");
        Assert.Equal("You notice nothing of interest.", text(world.MessageText));
        Assert.False(world.is_walkable(new Int2(17, 7)));
        player(scene, 3).plskills[10] = 100;
        world.LookBtn_clicked();
        scene.run("tap 17 7");
        scene.run("tap 17 7");
        Assert.Equal("You discover a secret passage !", text(world.MessageText));
        Assert.True(world.is_walkable(new Int2(17, 7)));

        stand(scene, 12, 3);
        int gold = p.partygold;
        world.LookBtn_clicked();
        // Searching 13,2 adds 12 gold to partygold at once, records it as lootgoldgain, lists a
        // dagger and opens the inventory canvas; after return_from_inventory the same spot reports
        // it empty.
        scene.run("tap 13 2");
        scene.run("tap 13 2");
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        Assert.Equal(12, inv.lootgoldgain);
        Assert.Equal(gold + 12, p.partygold);
        Assert.Equal("dagger", inv.lootitems[0].itemname);
        Assert.True(scene.get<SceneManagement>().InventoryCanvas.activeSelf);
        scene.get<SceneManagement>().return_from_inventory();
        world.LookBtn_clicked();
        scene.run("tap 13 2");
        scene.run("tap 13 2");
        Assert.Equal("You previously found something here.  Now it is gone.", text(world.MessageText));
    }

    [Fact]
    public void a_walk_past_a_secret_may_notice_it_and_the_question_mark_finds_it()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        stand(scene, 15, 6);
        // Walking from 15,6 toward 20,6 passes the secret at 17,7: the walk stops with a prompt
        // and layer 3 at 17,7 gets the marker tile (11,183).
        scene.run("tap 20 6");
        scene.wait(1f);
        Assert.Equal("You notice something and stop. Click to SEARCH", text(world.MessageText));
        Assert.Equal(new TileInfo(11, 183), Tile.GetTile(new Int2(17, 7), 3));
        // Moving away to 12,6 clears the marker to (-1,-1); walking back toward 17,7, still not
        // walkable, raises the prompt again.
        scene.run("tap 12 6");
        scene.wait(1f);
        Assert.Equal(new TileInfo(-1, -1), Tile.GetTile(new Int2(17, 7), 3));
        scene.run("tap 17 7");
        Assert.False(world.is_walkable(new Int2(17, 7)));
        scene.wait(1f);
        Assert.Equal("You notice something and stop. Click to SEARCH", text(world.MessageText));
        // A tap on the marked tile reveals the passage even with the skill at 0, where the
        // look-mode search found nothing, and the marker is cleared.
        player(scene, 3).plskills[10] = 0;
        scene.run("tap 17 7");
        Assert.Equal("You discover a secret passage !", text(world.MessageText));
        Assert.Equal(new TileInfo(-1, -1), Tile.GetTile(new Int2(17, 7), 3));
    }

    [Fact]
    public void doors_chests_npcs_shops_and_usable_tiles()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        SceneManagement mgr = scene.get<SceneManagement>();
        Partyclass p = party(scene);
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        // From 8,6 the door needs a key the party lacks; after talking to Parnosz at 9,7 (no shop
        // button, now known) the door opens from 7,6 and 7,5 becomes walkable.
        world.OpenBtn_clicked();
        Assert.Equal("This door requires a key.  Which you don't have yet.", text(world.MessageText));
        stand(scene, 9, 7);
        world.TalkBtn_clicked();
        scene.wait(0.2f);
        Assert.Equal("PARNOSZ", text(mgr.NPCNameText));
        Assert.StartsWith("Back on your feet", text(mgr.NPCGreetingText));
        Assert.False(mgr.NPCShopBtn.activeSelf);
        Assert.True(p.is_NPC_known(0, 1));
        mgr.leave_NPCdialogue();
        stand(scene, 7, 6);
        world.OpenBtn_clicked();
        Assert.Equal("You open the door with your key!", text(world.MessageText));
        Assert.True(world.is_walkable(new Int2(7, 5)));

        // With all six players' plrealDEX at 1 the lock at 16,11 fails.
        for (int i = 0; i < 6; i++) player(scene, i).plrealDEX = 1;
        stand(scene, 16, 11);
        world.OpenBtn_clicked();
        Assert.Equal("You failed to pick the lock. This looks very tough.", text(world.MessageText));
        for (int i = 0; i < 6; i++) player(scene, i).plrealDEX = 60;
        // The secret at 17,7 is recorded as revealed before standing at 16,9, where Open offers
        // several targets in MultiBtns: the door at index 0 and the chest at index 6.
        p.record_a_secret_being_revealed(0, 17, 7);
        stand(scene, 16, 9);
        world.OpenBtn_clicked();
        Assert.Equal("OPEN THE DOOR", text(world.MultiBtns[0]));
        Assert.Equal("OPEN THE CHEST", text(world.MultiBtns[6]));
        // The chest gives 35 gold and a long sword first; take-all empties the loot slots and
        // fills inventory slots from the old count, so the sword and a copper ring land at items
        // and items + 1.
        world.MultiBtn_clicked(6);
        Assert.Equal(35, inv.lootgoldgain);
        Assert.Equal("long sword", inv.lootitems[0].itemname);
        int items = p.partyinvitems.Count;
        scene.run("click InventoryScreenHandler.LootTakeAllBtn_clicked");
        Assert.False(inv.LootTakeAllBtn.activeSelf);
        Assert.False(inv.lootslot_pics[0].activeSelf);
        Assert.True(inv.invstash_slot_pics[items].activeSelf);
        scene.run("click InventoryScreenHandler.check_for_return_from_inventory");
        scene.wait(0.2f);
        Assert.True(mgr.World.activeSelf);
        Assert.Equal("long sword", p.partyinvitems[items].itemname);
        Assert.Equal("copper ring", p.partyinvitems[items + 1].itemname);
        // Back on the map the door choice unlocks the door, and looking at the chest on 15,9
        // reports it looted.
        world.MultiBtn_clicked(0);
        Assert.Equal("\nDoor unlocked!\n", text(world.MessageText));
        world.LookBtn_clicked();
        scene.run("tap 15 9");
        Assert.Equal("You see a chest. You looted this chest already.", text(world.MessageText));
        world.StopLookBtn_clicked();

        stand(scene, 21, 7);
        // The NPC at 21,7 shows a shop button that opens the inventory in shop mode.
        world.TalkBtn_clicked();
        scene.wait(0.2f);
        Assert.True(mgr.NPCShopBtn.activeSelf);
        mgr.NPCshop_clicked();
        Assert.Equal("shop", inv.shop_or_loot_mode);
        mgr.return_from_inventory();

        stand(scene, 5, 9);
        // The fountain at 5,8 heals player 0 from 10 to 34 and hides the use choice; a second use
        // is refused, and 240 more game time refills it.
        player(scene, 0).plhp = 10;
        world.UseBtn_clicked();
        Assert.True(world.MultiBtns[1].activeSelf);
        scene.run("tap 5 8");
        Assert.Equal(34, player(scene, 0).plhp);
        Assert.False(world.MultiBtns[1].activeSelf);
        player(scene, 0).plhp = 10;
        scene.run("tap 5 8");
        Assert.Equal("The fountain runs dry. It fills again by tomorrow.", text(world.MessageText));
        Assert.Equal(10, player(scene, 0).plhp);
        p.totalgametime += 240;
        scene.run("tap 5 8");
        Assert.Equal(34, player(scene, 0).plhp);

        // The lever at 6,10 does not move and quest 62 stays unknown until quest 37 is registered;
        // then it opens the gate, marks 62 open and 37 rewarded, pays 50 gold and clears layer 1
        // at 7,12. The inventory then offers a level-up, and the lever stays fixed afterwards.
        scene.run("tap 6 10");
        Assert.StartsWith("The lever does not move.", popup(scene));
        Assert.Equal("unknown", p.what_is_queststatus(62));
        p.register_new_quest_and_timestamp(37);
        int gold = p.partygold;
        scene.run("tap 6 10");
        Assert.Equal("With a creak the north gate swings open.", popup(scene));
        Assert.Equal("open", p.what_is_queststatus(62));
        Assert.Equal("rewarded", p.what_is_queststatus(37));
        Assert.Equal(gold + 50, p.partygold);
        Assert.Equal(new TileInfo(-1, -1), Tile.GetTile(new Int2(7, 12), 1));
        mgr.go_to_inventory(false, false, false);
        Assert.True(inv.LevelUpBtn.activeSelf);
        scene.run("click InventoryScreenHandler.execute_levelup");
        Assert.Equal(2, player(scene, 0).pllevel);
        mgr.return_from_inventory();
        scene.get<PopupManager>().close_MapMood();
        scene.run("tap 6 10");
        Assert.StartsWith("The lever does not move.", popup(scene));

        stand(scene, 7, 4);
        // The shrine at 7,4 fills player 4's plsp from 0 to 12 once; 500 more game time still
        // leaves it spent.
        player(scene, 4).plsp = 0;
        world.UseBtn_clicked();
        Assert.Equal(12, player(scene, 4).plsp);
        player(scene, 4).plsp = 0;
        p.totalgametime += 500;
        world.UseBtn_clicked();
        Assert.Equal("The shrine stays dark. Its power is spent.", text(world.MessageText));
        Assert.Equal(0, player(scene, 4).plsp);
    }

    [Fact]
    public void teleports_within_a_map_to_others_with_and_without_autosave_and_into_a_random_cave()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        Partyclass p = party(scene);
        // The button reads TELEPORT on a teleport tile; 17,2 leads to 6,16 on the same map and
        // 20,2 to SHELTER 86,112.
        stand(scene, 17, 2);
        Assert.Equal("TELEPORT", text(world.TeleportBtnText));
        world.TeleportBtn_clicked();
        scene.wait(0.3f);
        Assert.Equal("THE VALE 6,16", text(world.PlaceText));
        stand(scene, 20, 2);
        world.TeleportBtn_clicked();
        scene.wait(0.3f);
        Assert.Equal("SHELTER 86,112", text(world.PlaceText));
        // Use on arrival opens the power node panel, which PowerNodeExit_clicked closes.
        world.UseBtn_clicked();
        Assert.StartsWith("THE NODE HUMS.", text(scene.get<WorldFunctions>().PowerNodeText));
        world.PowerNodeExit_clicked();
        Assert.False(world.PowerNodePanel.activeSelf);
        // No save exists with autosave off; after one AutosaveBtn_clicked the next teleport shows
        // SavingPopupPanel and writes savegame.txt naming the destination map 0.
        string savefile = Path.Combine(Application.persistentDataPath, "savegame.txt");
        Assert.False(File.Exists(savefile));
        world.AutosaveBtn_clicked();
        stand(scene, 83, 110);
        world.TeleportBtn_clicked();
        Assert.True(world.SavingPopupPanel.activeSelf);
        scene.wait(0.3f);
        Assert.Equal("THE VALE 19,2", text(world.PlaceText));
        Assert.Contains("party.currentmap=0", File.ReadAllText(savefile));
        world.AutosaveBtn_clicked();
        // With quest 60 open the castle warp leads to the homestead; teleporting from 30,221 plays
        // a cinematic, and end_Wortasarrival brings the party back to 8,6.
        p.queststatus[60] = "open";
        world.WarpPowerB_go_to_castle();
        stand(scene, 30, 221);
        world.TeleportBtn_clicked();
        Assert.StartsWith("The stones hum", text(scene.get<SceneManagement>().CinematicText));
        scene.get<SceneManagement>().end_Wortasarrival();
        scene.wait(0.3f);
        Assert.Equal("THE VALE 8,6", text(world.PlaceText));

        // With the door at 7,5 recorded unlocked, teleporting from 5,4 enters map 5, the cave held
        // in random_dungeons[5], with the party on its party_start and the exit tile drawn on
        // layer 2.
        p.record_a_door_being_unlocked(0, 7, 5);
        stand(scene, 5, 4);
        world.TeleportBtn_clicked();
        scene.wait(0.3f);
        created_rdm_mapClass cave = p.random_dungeons[5];
        Assert.Equal(5, p.currentmap);
        Assert.Equal(cave.party_start, new Int2(p.posx, p.posy));
        Assert.Equal(new TileInfo(3, 6), Tile.GetTile(new Int2(cave.exit.posx, cave.exit.posy), 2));
        // Fifteen layer-1 tiles of row 207 are kept for comparison after re-entry.
        List<TileInfo> walls = new List<TileInfo>();
        for (int x = 200; x < 215; x++) walls.Add(Tile.GetTile(new Int2(x, 207), 1));
        stand(scene, cave.exit.posx, cave.exit.posy);
        // On the exit the button reads LEAVE and returns to 5,4; teleporting again reuses the same
        // cave object, start and walls instead of making a new one.
        Assert.Equal("LEAVE", text(world.TeleportBtnText));
        world.TeleportBtn_clicked();
        scene.wait(0.3f);
        Assert.Equal("THE VALE 5,4", text(world.PlaceText));
        world.TeleportBtn_clicked();
        scene.wait(0.3f);
        Assert.Same(cave, p.random_dungeons[5]);
        Assert.Equal(cave.party_start, new Int2(p.posx, p.posy));
        for (int x = 200; x < 215; x++) Assert.Equal(walls[x - 200], Tile.GetTile(new Int2(x, 207), 1));
        // A save and load keep the cave's layer1_tiledata and its exit target 5,4.
        scene.get<SaveLoadScript>().save_game();
        Assert.True(scene.get<SaveLoadScript>().load_game());
        Assert.Equal(cave.tiledata["layer1_tiledata"], p.random_dungeons[5].tiledata["layer1_tiledata"]);
        Assert.Equal(new Int2(5, 4), new Int2(p.random_dungeons[5].exit.targetx, p.random_dungeons[5].exit.targety));
    }

    [Fact]
    public void rest_offers_what_the_party_needs_and_rests_until_its_goal()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        Partyclass p = party(scene);
        world.RestBtn_clicked();
        // On the start map the menu offers sunrise, heal and mana goals with choice 0 ticked;
        // RestAborted_clicked closes it and MapBtn shows again.
        Assert.Equal("REST UNTIL SUNRISE", text(world.RestChoiceTexts[0]));
        Assert.Equal("EVERYONE IS HEALED", text(world.RestChoiceTexts[1]));
        Assert.Equal("MANA IS FULL", text(world.RestChoiceTexts[2]));
        Assert.True(world.RestChoiceTickmarks[0].activeSelf);
        world.RestAborted_clicked();
        Assert.True(world.MapBtn.activeSelf);

        world.WarpPowerB_go_to_shelter();
        player(scene, 0).plhp = 10;
        player(scene, 4).plsp = 0;
        // With chosen_rest_option sphp the shelter menu ticks choice 3 and reports mana cannot
        // recharge there; resting until healed takes player 0 from 10 to 34 within 5 seconds while
        // player 4's plsp stays 0.
        scene.get<SaveLoadScript>().chosen_rest_option = "sphp";
        world.RestBtn_clicked();
        Assert.Equal("WAIT FOR DAILY SKILL RESET", text(world.RestChoiceTexts[0]));
        Assert.Equal("REST UNTIL HEALED", text(world.RestChoiceTexts[1]));
        Assert.Equal("MANA CAN'T RECHARGE HERE", text(world.RestChoiceTexts[2]));
        Assert.True(world.RestChoiceTickmarks[3].activeSelf);
        world.RestChoice_clicked(1);
        world.RestNowBtn_clicked();
        scene.wait(5f);
        Assert.False(world.RestingPanel.activeSelf);
        Assert.Equal(34, player(scene, 0).plhp);
        Assert.Equal(0, player(scene, 4).plsp);

        // With previous, choice 1 is not ticked; choice 5 rests for 60 turns, still running at 2
        // seconds and done by 5, and the next menu ticks choice 5 again.
        scene.get<SaveLoadScript>().chosen_rest_option = "previous";
        world.RestBtn_clicked();
        Assert.False(world.RestChoiceTickmarks[1].activeSelf);
        world.RestChoice_clicked(5);
        world.RestNowBtn_clicked();
        Assert.Equal("FOR 60\nTURNS", text(world.RestingGoalLabel));
        scene.wait(2f);
        Assert.True(world.RestingPanel.activeSelf);
        scene.wait(3f);
        Assert.False(world.RestingPanel.activeSelf);
        world.RestBtn_clicked();
        Assert.True(world.RestChoiceTickmarks[5].activeSelf);
        // Aborting a running rest on choice 4 leaves the break-off message.
        world.RestChoice_clicked(4);
        world.RestNowBtn_clicked();
        scene.wait(0.3f);
        Assert.True(world.RestingPanel.activeSelf);
        world.RestAborted_clicked();
        Assert.Equal("You break off your rest.", text(world.MessageText));

        // With a rat group at 86,109 and player 3's plskills[10] at 100, the rest ends within a
        // second with a warning.
        p.mgrposx.Add(86); p.mgrposy.Add(109); p.mgrTypename.Add("rats"); p.mgrspawner.Add(-1);
        player(scene, 3).plskills[10] = 100;
        world.RestBtn_clicked();
        world.RestNowBtn_clicked();
        scene.wait(1f);
        Assert.Equal("You hear enemies nearby!", text(world.MessageText));
        Assert.False(world.RestingPanel.activeSelf);

        // Once quest 60 is open the rest is refused with a popup and no rest panel.
        p.queststatus[60] = "open";
        world.RestBtn_clicked();
        Assert.StartsWith("You don't seem to have a body", popup(scene));
        Assert.False(world.RestingPanel.activeSelf);
    }

    [Fact]
    public void time_brings_the_daily_reset_and_monsters_that_come_fight_and_are_gone()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        SceneManagement mgr = scene.get<SceneManagement>();
        Partyclass p = party(scene);
        // Game time 139 with smalltimecount 5: one step carries it to 140, shows DailyResetPanel
        // and raises player 1's plskilltracker[12] from 0 to 1.
        player(scene, 1).plskilltracker[12] = 0;
        p.totalgametime = 139;
        p.smalltimecount = 5;
        scene.run("tap 9 6");
        scene.wait(0.1f);
        Assert.Equal(140, p.totalgametime);
        Assert.True(scene.get<PopupManager>().DailyResetPanel.activeSelf);
        Assert.Equal(1, player(scene, 1).plskilltracker[12]);

        // A group from spawner 0 at 13,6 moves toward the walking party; meeting it starts a
        // fight, empties the monster lists and counts one kill for spawner 0.
        p.mgrposx.Add(13); p.mgrposy.Add(6); p.mgrTypename.Add("rats"); p.mgrspawner.Add(0);
        scene.run("tap 10 6");
        scene.wait(0.1f);
        Assert.True(p.mgrposx[0] < 13);
        scene.run("tap 11 6");
        scene.wait(2f);
        Assert.True(mgr.Fight.activeSelf);
        Assert.False(mgr.World.activeSelf);
        Assert.Empty(p.mgrposx);
        Assert.Equal(1, p.spawnergroupkills_of(0, 0));
        // Victory followed by return_from_inventory brings back World with MapBtn, and the party
        // walks normally again.
        scene.get<FightSceneManagement>().declare_victory();
        mgr.return_from_inventory();
        Assert.True(mgr.World.activeSelf);
        Assert.True(world.MapBtn.activeSelf);
        int x = p.posx;
        scene.run("tap " + (x - 1) + " 6");
        scene.wait(0.2f);
        Assert.Equal(x - 1, p.posx);

        // With player 2 at 0 HP and a group next to the path, return_from_lost_fight wakes the
        // party at 8,6 with player 2 at 1 HP.
        player(scene, 2).plhp = 0;
        p.mgrposx.Add(x - 1); p.mgrposy.Add(7); p.mgrTypename.Add("rats"); p.mgrspawner.Add(-1);
        scene.run("tap 16 6");
        scene.wait(2f);
        Assert.True(mgr.Fight.activeSelf);
        mgr.return_from_lost_fight();
        Assert.False(world.FightPopupPanel.activeSelf);
        Assert.Equal("You awaken to Parnosz' voice.", text(world.MessageText));
        Assert.Equal("THE VALE 8,6", text(world.PlaceText));
        Assert.Equal(1, player(scene, 2).plhp);
    }

    [Fact]
    public void map_view_warp_powers_options_and_taking_the_party_items()
    {
        Scene scene = start(1);
        WorldInput world = scene.get<WorldInput>();
        Partyclass p = party(scene);
        // Map mode hides MapBtn and shows the map note; one more_zoomin_mapmode scales
        // orthographicSize by 0.9, compared to 3 decimal places, so 10 becomes 9.
        world.MapBtn_clicked();
        scene.wait(1f);
        Assert.StartsWith("MAP OF THE VALE: ", text(world.MapNoteText));
        Assert.False(world.MapBtn.activeSelf);
        Camera camera = world.TheCamera.GetComponent<Camera>();
        float mapsize = camera.orthographicSize;
        world.more_zoomin_mapmode();
        scene.wait(0.3f);
        Assert.Equal(mapsize * 0.9f, camera.orthographicSize, 3);
        world.Leave_mapmode_Btn_clicked();
        scene.wait(1f);
        Assert.True(world.MapBtn.activeSelf);
        Assert.False(world.MapNotePanel.activeSelf);

        // Without quest 63 the warp button plays fail_sound and keeps WarpPanel closed.
        Assert.Contains("sound: fail_sound", Play.output(() => world.warpBtn_clicked()));
        Assert.False(world.WarpPanel.activeSelf);
        p.register_new_quest_and_timestamp(63);
        stand(scene, 8, 6);
        world.warpBtn_clicked();
        // With no mark set the location reads NO LONGER ACCESSIBLE and going there logs an error
        // for map -1; setting a mark at 8,6 names THE VALE, and the mark later brings the party
        // back there.
        Assert.Equal("NO LONGER ACCESSIBLE", text(world.PowerAMarkLocationText));
        Assert.Contains("LogError: invalid teleport_WARP_mark: map -1", Play.output(() => world.WarpPowerA_go_to_mark()));
        world.WarpPowerA_set_new_mark();
        Assert.Equal("THE VALE", text(world.PowerAMarkLocationText));
        // The castle warp lands in QUEENSROOM until quest 60 is open, then in OLD HOMESTEAD.
        world.WarpPowerB_go_to_castle();
        Assert.Equal("QUEENSROOM 123,83", text(world.PlaceText));
        p.queststatus[60] = "open";
        world.WarpPowerB_go_to_castle();
        Assert.Equal("OLD HOMESTEAD 30,220", text(world.PlaceText));
        world.WarpPowerA_go_to_mark();
        Assert.Equal("THE VALE 8,6", text(world.PlaceText));
        // Quest 39 plus fulfilled 45 and 46 make two monuments known; the counter starts at #1
        // with minus hidden, and plus selects the south-east field, which the warp reaches at
        // 18,3.
        p.register_new_quest_and_timestamp(39);
        p.update_quest_as_fulfilled(45, false);
        p.update_quest_as_fulfilled(46, false);
        stand(scene, 8, 6);
        world.warp_choice_clicked(2);
        Assert.Equal("#1 OF #2 KNOWN", text(world.MonumentCounterText));
        Assert.False(world.MonumentMinusBtn.activeSelf);
        world.Monument_PlusBtn_clicked();
        Assert.Equal("THE VALE, SOUTH-EAST FIELD", text(world.MonumentLocationText));
        Assert.True(world.MonumentMinusBtn.activeSelf);
        world.WarpPowerC_warpnow();
        Assert.Equal("THE VALE 18,3", text(world.PlaceText));

        // Options first shows AllowSavePanel: saving works but a load is ignored, leaving gold at
        // 1, until deactivate_optionsafety shows AllowLoadPanel; the next load restores 150 gold,
        // the equipment, quest 46 and place 18,3.
        world.OptionsBtn_clicked();
        Assert.True(world.AllowSavePanel.activeSelf);
        world.SaveGameBtn_clicked();
        scene.wait(0.2f);
        p.partygold = 1;
        world.LoadGameBtn_clicked();
        scene.wait(0.2f);
        Assert.Equal(1, p.partygold);
        world.deactivate_optionsafety();
        Assert.True(world.AllowLoadPanel.activeSelf);
        world.LoadGameBtn_clicked();
        scene.wait(0.2f);
        Assert.Equal(150, p.partygold);
        Assert.Equal("GAME LOADED.", text(world.MessageText));
        Assert.Equal("long sword", player(scene, 0).playerequipment[3].itemname);
        Assert.Null(player(scene, 0).playerequipment[6]);
        Assert.Equal("fulfilled", p.what_is_queststatus(46));
        Assert.Equal("THE VALE 18,3", text(world.PlaceText));

        // At game time 200 tile 12,11 is not visible from 12,6; with daynightcycle off and the
        // lighting reset it is.
        p.totalgametime = 200;
        stand(scene, 12, 6);
        Assert.False(world.LOS_script.is_this_tile_visible(new Int2(12, 11)));
        scene.get<SaveLoadScript>().daynightcycle = "off";
        world.try_and_reset_lighting_after_change();
        Assert.True(world.LOS_script.is_this_tile_visible(new Int2(12, 11)));

        // Taking all items empties inventory, stash and player 0's equipment slot 3;
        // storagecounter matches the number of itemstorage entries, the first being the equipped
        // leather cap.
        world.ask_WorldMgr_to_Take_all_party_items();
        Assert.Empty(p.partyinvitems);
        Assert.Empty(p.partystashitems);
        Assert.Equal("empty", player(scene, 0).playerequipmenttracker[3]);
        Assert.Equal(p.itemstorage.Count, p.storagecounter);
        Assert.StartsWith("equipped:item_ID:12|itemname:leather cap|", p.itemstorage[0]);
    }
}
