/*
 * Drives whole fights through Scene. fight() seeds the random generator and opens a fight against
 * one monster group. turn_of() zeroes a player's timer and hands him the turn. Each test then
 * presses quick actions, clicks buttons or taps tiles, and reads messages, timers, mana, trackers
 * and unit-layer tiles. Together they pin down mana reserved and refunded on abort, refusals that
 * keep the turn, how a monster hit is weighed, distance past obstacles, and victory or defeat
 * closing the fight.
 */
using System.Collections.Generic;
using SpriteTile;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    // A fight against one monster group, as the world starts it.
    static FightSceneManagement fight(Scene scene, int group)
    {
        // Seeding first makes every later roll repeat, which the exact hp and message asserts rely
        // on.
        scene.run("seed 5");
        scene.get<SceneManagement>().go_to_fight_scene(new List<int> { group }, new List<int> { 0 }, true, new List<int>(), new Int2(1, 2), new Int2(-1, -1), new Int2(-1, -1));
        return scene.get<FightSceneManagement>();
    }

    static void turn_of(FightSceneManagement f, int pl)
    {
        // A zero timer lets begin_player_turn hand the turn to pl at once. Later asserts read a
        // timer still at 0 as no time spent.
        f.calculator.fight_playerdata[pl].playertimer = 0;
        f.begin_player_turn(pl);
    }

    static string text(UnityEngine.GameObject go)
    {
        return go.GetComponent<Text>().text;
    }

    [Fact]
    public void quick_action_spells_check_mana_and_blocks_target_abort_and_cast()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        Playerclass oskar = f.players[5];
        turn_of(f, 5);
        oskar.plsp = 3;
        // Oskar has 3 mana against a cost of 4, so the cast is refused. Mana and timer stay as
        // they were and the turn stays his.
        f.act_on_quickactionclick(1); //RESIST FIRE costs 4
        Assert.Equal("Not enough mana to cast this spell.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.Equal(3, oskar.plsp);
        Assert.Equal(0, f.calculator.fight_playerdata[5].playertimer);

        oskar.plsp = 14;
        // A block on the players' side is added by hand. The refusal must come before any mana is
        // taken, so 14 stays 14.
        fightspellClass block = new fightspellClass("MAGIC BLOCK", -1, "players", -1, 1, 500);
        block.magicblock = true;
        f.calculator.active_fightspells.Add(block);
        f.act_on_quickactionclick(1);
        Assert.Equal("A powerful spell is currently blocking this player from using any magic.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.Equal(14, oskar.plsp);
        // The dispel must leave the list empty so that the RESIST FIRE spell below is the only one
        // found by spellid 20.
        f.QA_script.execute_dispel_spell(4, 1);
        Assert.Empty(f.calculator.active_fightspells);

        // REPLENISH: mana and time are reserved while the target is chosen, and given back on abort
        Playerclass maren = f.players[4];
        // Maren acts next. Her click reserves mana at once, 12 - 4 = 8, and charges the timer
        // before a target is picked.
        turn_of(f, 4);
        f.act_on_quickactionclick(0);
        Assert.Equal(8, maren.plsp);
        Assert.True(f.calculator.fight_playerdata[4].playertimer > 0);
        Assert.True(f.AbortBtn.activeSelf);
        Assert.False(f.QuickActionsPanel.activeSelf);
        Assert.True(f.PlayerTargetBtns[0].activeSelf);
        Assert.Equal("REPLENISH", text(f.ChooseTargetTypeText));
        scene.run("click FightSceneManagement.abort_Btn_clicked");
        // The abort gives back the full 4 (8 to 12), resets the timer to 0 and brings the quick
        // actions back.
        Assert.Equal(12, maren.plsp);
        Assert.Equal(0, f.calculator.fight_playerdata[4].playertimer);
        Assert.True(f.QuickActionsPanel.activeSelf);
        Assert.False(f.AbortBtn.activeSelf);
        // Two hp are missing, so the message names exactly 2 and the heal stops at plhpmax.
        f.players[0].plhp = f.players[0].plhpmax - 2;
        f.act_on_quickactionclick(0);
        scene.run("click FightSceneManagement.playertarget_clicked 0");
        Assert.Equal(f.players[0].plhpmax, f.players[0].plhp);
        Assert.Contains("Maren replenishes Gareth for 2 health.", f.fightmessages);
        Assert.Equal(8, maren.plsp);

        // RESIST FIRE: a fightspell for the party by its caster, and the turn passes
        turn_of(f, 5);
        // Read before the cast, so the +20 checked below is the fightspell's share alone.
        int resfire = f.calculator.fscalculator.resfire_forplayer_afterfightspells(1);
        f.act_on_quickactionclick(1);
        Assert.Contains("Oskar boosts the fire resistance of the party!", f.fightmessages);
        fightspellClass fs = f.calculator.active_fightspells.Find(s => s.spellid == 20);
        Assert.Equal(5, fs.casterID);
        Assert.Equal(resfire + 20, f.calculator.fscalculator.resfire_forplayer_afterfightspells(1));
        // A successful cast ends Oskar's turn, and playeracting moves on.
        Assert.NotEqual(5, f.playeracting);

        // TREMOR hits the monsters near the caster only
        turn_of(f, 5);
        // Monster 0 is one tile from Oskar at 6,4, and monster 1 is far off at 12,8. The wolf at 1
        // hp must die while the far hp stays unchanged.
        f.move_player_to(5, 6, 4);
        f.move_monster_to(0, 7, 4);
        f.move_monster_to(1, 12, 8);
        int far_hp = f.calculator.all_monsters[1].hp;
        f.calculator.all_monsters[0].hp = 1;
        f.act_on_quickactionclick(3);
        Assert.Equal("dead", f.calculator.all_monsters[0].status);
        Assert.Equal(far_hp, f.calculator.all_monsters[1].hp);
        Assert.Contains("Oskar makes the earth tremble, hitting the wolf (for ", string.Join("\n", f.fightmessages));

        // TIME SHIFT: slow and haste by its caster at his own spell level, not by the last abort's
        oskar.plspells[53] = 1;
        // Granting spell 53 and rebuilding the quick actions adds it. Its index is not fixed, so
        // it is found by type and id.
        scene.get<Gamedata>().party_data.check_all_quickactions__for_updates(5);
        turn_of(f, 5);
        oskar.plsp = 15;
        f.act_on_quickactionclick(oskar.plquickactions.FindIndex(q => q.actiontype.Equals("spell") && q.skillspellnumber == 53));
        fightspellClass slow = f.calculator.active_fightspells.Find(s => s.spellid == 53);
        Assert.Equal(5, slow.casterID);
        // The slow fightspell carries caster 5 and level 1, Oskar's own plspells[53].
        Assert.Equal(1, slow.level);

        // an overclocked damage spell costs more, and its abort gives back just what it took
        fightspellClass overclock = new fightspellClass("MANA OVERCLOCK", 5, "player", 5, 1, 500);
        // skillid 35 on a fightspell of player 5 makes his damage spell cost more.
        overclock.skillid = 35;
        f.calculator.active_fightspells.Add(overclock);
        turn_of(f, 5);
        f.move_monster_to(1, 8, 4);
        oskar.plsp = 14;
        f.act_on_quickactionclick(0); //POISON DART costs 3, overclocked 4
        // POISON DART costs 3, overclocked 4, so 14 - 4 = 10. The abort must return exactly those
        // 4, back to 14.
        Assert.Equal(10, oskar.plsp);
        scene.run("click FightSceneManagement.abort_Btn_clicked");
        Assert.Equal(14, oskar.plsp);
    }

    [Fact]
    public void cooldown_and_daily_skills_take_uses_and_refuse_a_second_effect()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        turn_of(f, 0);
        // The AC boost is read before HARDEN UP, to show that the skill raises it.
        int ac = f.calculator.fscalculator.calc_ACboost_for_player_from_fightspells(0);
        f.act_on_quickactionclick(2); //HARDEN UP
        Assert.Contains("Gareth hardens up!", f.fightmessages);
        Assert.True(f.calculator.fscalculator.calc_ACboost_for_player_from_fightspells(0) > ac);
        // Skill 20's tracker is set to FightCalculator.cooldown_turns after the use.
        Assert.Equal(FightCalculator.cooldown_turns, f.players[0].what_is_tracker(20));

        turn_of(f, 0);
        f.act_on_quickactionclick(1); //TAUNT
        // Gareth's TAUNT leaves an all-monster fightspell with skill id 16 active, which Thora's
        // taunt must then run into.
        Assert.False(f.calculator.fscalculator.no_allmon_fightspell_with_this_skillid_already(16));
        Playerclass thora = f.players[1];
        // Thora learns skill 16 at level 10. The rebuild gives her a TAUNT quick action, whose
        // index is looked up.
        thora.increase_skilllevel(16, 10);
        scene.get<Gamedata>().party_data.check_all_quickactions__for_updates(1);
        int taunt = thora.plquickactions.FindIndex(q => q.skillspellnumber == 16);
        turn_of(f, 1);
        f.act_on_quickactionclick(taunt);
        // The refusal counts no use (tracker 0), spends no time, and leaves the turn with Thora.
        Assert.Equal("There is already an active Taunt effect.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.Equal(0, thora.what_is_tracker(16));
        Assert.Equal(0, f.calculator.fight_playerdata[1].playertimer);
        Assert.Equal(1, f.playeracting);

        int rage = thora.plquickactions.FindIndex(q => q.skillspellnumber == 12);
        // Rage's tracker goes from 1 to 0 when it is used.
        Assert.Equal(1, thora.what_is_tracker(12));
        f.act_on_quickactionclick(rage);
        Assert.Contains("Thora flies into a rage!", f.fightmessages);
        Assert.Equal(0, thora.what_is_tracker(12));
        // A use is given back by hand, so this refusal comes from the rage already active and not
        // from an empty tracker.
        thora.add_to_tracker(12, 1);
        turn_of(f, 1);
        f.act_on_quickactionclick(rage);
        Assert.Equal("There is already a Rage effect active.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.Equal(1, thora.what_is_tracker(12));
        Assert.Equal(0, f.calculator.fight_playerdata[1].playertimer);
        Assert.True(f.QuickActionsPanel.activeSelf);

        // With the tracker back at 0 the click again spends no time. After 0.5 s of game time the
        // key state reads fightturn view.
        thora.add_to_tracker(12, -1);
        f.act_on_quickactionclick(rage);
        Assert.Equal(0, f.calculator.fight_playerdata[1].playertimer);
        scene.wait(0.5f);
        Assert.Equal("fightturn view", scene.get<SceneManagement>().key_state);
    }

    static damageparametersClass hit(int target, string verb)
    {
        // The attacker is monster 0, the wolf of group 0. Each test then sets only the damage
        // kinds and chances it checks.
        damageparametersClass damp = new damageparametersClass();
        damp.actor_id = 0;
        damp.target_id = target;
        damp.verb_for_fightmessage = verb;
        return damp;
    }

    [Fact]
    public void a_monster_hit_weighs_armour_resistances_and_side_effects()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        f.players[0].plhp = 100;
        f.players[5].plhp = 100;
        damageparametersClass slice = hit(0, "bites");
        slice.dam_slice_min = slice.dam_slice_max = 20;
        f.damagetoplayer(slice);
        int armoured = 100 - f.players[0].plhp;
        slice.target_id = 5;
        f.damagetoplayer(slice);
        // The same 20 slice points cost Gareth less than Oskar, and the message quotes Oskar's
        // exact loss.
        Assert.True(armoured < 100 - f.players[5].plhp);
        Assert.Equal("The wolf bites Oskar for " + (100 - f.players[5].plhp) + " points of damage.", f.fightmessages[f.fightmessages.Count - 1]);

        damageparametersClass fire = hit(5, "burns");
        fire.dam_fire_min = fire.dam_fire_max = 10;
        f.players[5].plhp = 100;
        f.damagetoplayer(fire);
        // 10 fire takes Oskar from 100 to 90.
        Assert.Equal(90, f.players[5].plhp);
        // With a resfire fightspell on Oskar the same 10 fire costs only 8, so 90 becomes 82.
        f.calculator.active_fightspells.Add(f.QA_script.specify_fightspell_from_resfire_spell(5, 5, 1, false));
        f.damagetoplayer(fire);
        Assert.Equal(82, f.players[5].plhp);

        damageparametersClass all = hit(0, "mauls");
        all.dam_pierce_min = all.dam_pierce_max = 10;
        // Chances of 100 make every side effect happen, so the full order of message clauses can
        // be checked.
        all.crit_chance = all.cut_chance = all.stun_chance = 100;
        all.stun_strength = 10;
        all.dam_cold_min = all.dam_cold_max = 2;
        all.cold_freeze = 10;
        all.dam_poison_min = all.dam_poison_max = 3;
        f.damagetoplayer(all);
        fightunitClass gareth = f.calculator.fight_playerdata[0];
        Assert.EndsWith(", freezing him, poisoning him, critically hitting him, stunning him.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.True(gareth.bleedeffect > 0 && gareth.stunticker > 0);
        Assert.Equal(10, gareth.coldeffect);
        Assert.Equal(3, gareth.poisonticker);
        Assert.Equal("stunned", gareth.stuntype);

        damageparametersClass para = hit(0, "stings");
        para.paralyse_chance = 100;
        para.paralyse_strength = 50;
        int stun = gareth.stunticker;
        f.damagetoplayer(para);
        // Paralysis adds its strength of 50 to the stun already running and relabels stuntype.
        Assert.Equal(stun + 50, gareth.stunticker);
        Assert.Equal("paralysed", gareth.stuntype);

        fightunitClass wolf = f.calculator.all_monsters[0];
        wolf.hp = 1;
        damageparametersClass drain = hit(0, "drains");
        drain.dam_drain_min = drain.dam_drain_max = 6;
        drain.lifesteal_percentage = 50;
        f.damagetoplayer(drain);
        // 6 drain damage with 50% lifesteal heals the wolf by 3, so 1 + 3 = 4, as the message
        // states.
        Assert.Equal(4, wolf.hp);
        Assert.EndsWith("for 6 points of damage, stealing 3 health.", f.fightmessages[f.fightmessages.Count - 1]);

        // a kill removes an ally, or processes the player's death
        f.QA_script.execute_nature_ally_skill(5, 1, true);
        // The nature ally summoned just before is target 6 here. 500 magic kills it and takes it
        // out of active_allies_and_their_ID.
        damageparametersClass big = hit(6, "bites");
        big.dam_magic_min = big.dam_magic_max = 500;
        f.damagetoplayer(big);
        Assert.Empty(f.calculator.active_allies_and_their_ID);
        Assert.Equal("The wolf bites the wolf ally for 500 points of damage, killing it.", f.fightmessages[f.fightmessages.Count - 1]);
        big.target_id = 4;
        f.damagetoplayer(big);
        // The same hit kills Maren (4): her status becomes dead, plhp becomes 0, and the message
        // ends "killing her."
        Assert.Equal("dead", f.calculator.fight_playerdata[4].status);
        Assert.Equal(0, f.players[4].plhp);
        Assert.EndsWith("killing her.", f.fightmessages[f.fightmessages.Count - 1]);
    }

    [Fact]
    public void moves_redraw_and_the_nearest_foe_is_counted_past_line_of_sight()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        fightunitClass gareth = f.calculator.fight_playerdata[0];
        Int2 before = new Int2(gareth.posx, gareth.posy);
        // The move clears the old unit-layer tile and draws set 2 at 8,6. Below, monsters draw set
        // 3 and allies set 4.
        f.move_player_to(0, 8, 6);
        Assert.Equal(-1, Tile.GetTile(before, FightCalculator.unitlayer).tile);
        Assert.Equal(new TileInfo(2, 0), Tile.GetTile(new Int2(8, 6), FightCalculator.unitlayer));
        f.move_monster_to(0, 8, 4);
        Assert.Equal(new TileInfo(3, 19), Tile.GetTile(new Int2(8, 4), FightCalculator.unitlayer));
        // Gareth at 8,6 is 2 tiles from monster 0 at 8,4.
        Assert.Equal(2, f.distancetonextplayer(0));
        // With an obstacle at 8,5 the result becomes 5, the distance to Thora at 3,4.
        Tile.SetTile(new Int2(8, 5), FightCalculator.obstaclelayer, 13, 0);
        Assert.Equal(5, f.distancetonextplayer(0)); //Thora at 3,4
        f.process_playerdeath(1);
        // Once Thora has died she no longer counts, and the next player is 6 away.
        Assert.Equal(6, f.distancetonextplayer(0));

        f.QA_script.execute_nature_ally_skill(5, 1, true);
        f.move_ally_to(0, 6, 4);
        Assert.Equal(new TileInfo(4, 19), Tile.GetTile(new Int2(6, 4), FightCalculator.unitlayer));
        // The ally at 6,4 counts as a foe of the monster, giving 2.
        Assert.Equal(2, f.distancetonextplayer(0));

        f.calculator.active_fightspells.Clear();
        f.calculator.active_fightspells.Add(f.QA_script.specify_fightspell_from_haste_spell(5, 5, 1, false));
        f.calculator.active_fightspells.Add(f.QA_script.specify_fightspell_from_slow_spell(5, 0, 1, false));
        // Removing index 0 drops HASTE and shifts SLOW down. Index 5 is past the end, so it only
        // logs an error and the list keeps one entry.
        f.remove_fightspell(0);
        Assert.Equal("SLOW", f.calculator.active_fightspells[0].displayname);
        string log = Play.output(() => f.remove_fightspell(5));
        Assert.Contains("LogError: trying to remove a non-existant fightspell with index 5", log);
        Assert.Single(f.calculator.active_fightspells);
    }

    [Fact]
    public void a_whole_fight_ends_in_victory_or_defeat()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 2);
        Partyclass party = scene.get<Gamedata>().party_data;
        turn_of(f, 5);
        f.move_player_to(5, 6, 4);
        // Each monster of group 2 gets a tile near Oskar at 6,4 and 1 hp, so a single TREMOR must
        // kill them all and win.
        int[,] near = { { 7, 4 }, { 8, 4 }, { 6, 5 }, { 6, 3 }, { 7, 5 }, { 7, 3 } };
        int xp = 0;
        for (int m = 0; m < f.calculator.all_monsters.Count; m++) {
            f.move_monster_to(m, near[m, 0], near[m, 1]);
            f.calculator.all_monsters[m].hp = 1;
            xp += f.calculator.all_monsters[m].mc.exp;
        }
        f.act_on_quickactionclick(3); //TREMOR
        Assert.Equal("victory", f.fightoutcome);
        // The experience is split six ways, as a plexpfornextlevel of 100 - xp / 6 shows.
        Assert.Equal(100 - xp / 6, f.players[0].plexpfornextlevel);
        Assert.True(party.partygold >= 160);
        Assert.Contains(43, party.knownspells);
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        // lootgoldgain equals partygold - 150, and the earlier assert needs at least 10 gold
        // found.
        Assert.Equal(party.partygold - 150, inv.lootgoldgain);
        Assert.Equal(inv.lootgoldgain + " GOLD", text(inv.LootGoldfoundText));
        Assert.Equal("2 ITEMS", text(inv.LootItemsfoundText));
        // Victory shows the inventory canvas with the loot and hides the Fight root.
        Assert.True(scene.get<SceneManagement>().InventoryCanvas.activeSelf);
        Assert.False(scene.roots["Fight"].activeSelf);

        scene = Scene.build();
        f = fight(scene, 0);
        // Five players die at once. Oskar alone remains at 1 hp, with the two monsters moved next
        // to him.
        for (int i = 0; i < 5; i++) {
            f.process_playerdeath(i);
        }
        f.players[5].plhp = 1;
        f.move_monster_to(0, 3, 5);
        f.move_monster_to(1, 2, 4);
        // Up to ten of Oskar's turns, each with refilled mana. The loop stops as soon as
        // fightoutcome is set.
        for (int n = 0; n < 10 && f.fightoutcome.Equals(string.Empty); n++) {
            f.players[5].plsp = 14;
            turn_of(f, 5);
            f.act_on_quickactionclick(1);
        }
        Assert.Equal("defeat", f.fightoutcome);
        // Oskar's death line comes just before "The whole party has fallen.", and defeat returns
        // to the World root.
        Assert.EndsWith("killing him.", f.fightmessages[f.fightmessages.Count - 2]);
        Assert.Equal("The whole party has fallen.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.False(scene.roots["Fight"].activeSelf);
        Assert.True(scene.roots["World"].activeSelf);
    }

    [Fact]
    public void a_tapped_foe_takes_the_targeted_spell_and_the_turn_passes()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        turn_of(f, 5);
        f.move_player_to(5, 6, 4);
        f.move_monster_to(0, 8, 4);
        fightunitClass wolf = f.calculator.all_monsters[0];
        f.act_on_quickactionclick(0); //POISON DART
        // POISON DART's 3 mana is taken at the click, 14 - 3 = 11, before any target is tapped.
        Assert.Equal(11, f.players[5].plsp);
        // Tapping the wolf's tile completes the pending spell, hides the abort button and ends
        // Oskar's turn.
        scene.run("tap 8 4");
        Assert.Contains("Oskar casts POISON DART, hitting the wolf (for ", string.Join("\n", f.fightmessages));
        // Either effect of the dart is accepted: poison running or hp lost.
        Assert.True(wolf.poisonticker > 0 || wolf.hp < wolf.hpmax);
        Assert.False(f.AbortBtn.activeSelf);
        Assert.NotEqual(5, f.playeracting);
    }

    [Fact]
    public void a_click_on_no_target_keeps_the_choice_open()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        turn_of(f, 5);
        f.move_monster_to(0, 5, 5);
        f.act_on_quickactionclick(0); //POISON DART
        scene.run("tap 3 3"); //Gareth
        // A tap on a player is no target for a monster spell. The choice stays open with the abort
        // button shown, and playeraborting is still 5.
        Assert.Equal("There is no target for POISON DART there.", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.True(f.AbortBtn.activeSelf);
        Assert.Equal(5, f.playeraborting);
        scene.run("click FightSceneManagement.abort_Btn_clicked");
        turn_of(f, 4);
        f.act_on_quickactionclick(0); //REPLENISH
        // For a spell aimed at players an empty tile only asks again. The later tap on Gareth
        // still heals him.
        scene.run("tap 1 1");
        Assert.Equal("Choose one of the players shown.", f.fightmessages[f.fightmessages.Count - 1]);
        f.players[0].plhp = 10;
        scene.run("tap 3 3"); //Gareth
        Assert.True(f.players[0].plhp > 10);
    }

    [Fact]
    public void a_tap_next_to_the_acting_player_without_a_choice_steps_there_and_passes_the_turn()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        turn_of(f, 5);
        // 5,5 is not next to Oskar at 2,5, so nothing happens and the turn stays his.
        scene.run("tap 5 5"); //not next to Oskar at 2,5
        Assert.Equal(5, f.playeracting);
        // 2,6 is next to him, so he steps there (posy 6) and his turn ends.
        scene.run("tap 2 6");
        Assert.Equal(6, f.calculator.fight_playerdata[5].posy);
        Assert.NotEqual(5, f.playeracting);
    }

    [Fact]
    public void an_area_spell_hits_the_monsters_around_the_tapped_tile_and_can_win()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 0);
        f.players[5].plspells[8] = 1;
        scene.get<Gamedata>().party_data.check_all_quickactions__for_updates(5);
        // Spell 8 is granted and rebuilt into the quick actions, so its index is looked up.
        int hotspot = f.players[5].plquickactions.FindIndex(q => q.skillspellnumber == 8);
        turn_of(f, 5);
        f.move_player_to(5, 6, 4);
        f.move_monster_to(0, 8, 4);
        f.move_monster_to(1, 11, 8);
        f.calculator.all_monsters[0].hp = 1;
        int far_hp = f.calculator.all_monsters[1].hp;
        f.act_on_quickactionclick(hotspot);
        scene.run("tap 12 8");
        // 12,8 is refused as out of reach from 6,4, and the choice stays open for the next tap.
        Assert.Equal("That place is out of reach.", f.fightmessages[f.fightmessages.Count - 1]);
        scene.run("tap 7 4");
        Assert.Equal("dead", f.calculator.all_monsters[0].status);
        // 7,4 is in reach and catches the wolf at 8,4, but not monster 1 at 11,8, whose hp stays
        // the same.
        Assert.Equal(far_hp, f.calculator.all_monsters[1].hp);

        turn_of(f, 5);
        f.move_monster_to(1, 10, 7);
        f.calculator.all_monsters[1].hp = 1;
        f.act_on_quickactionclick(hotspot);
        // The tap at 10,6 catches the last monster at 10,7. Its death wins the fight and closes
        // the Fight root.
        scene.run("tap 10 6");
        Assert.Equal("victory", f.fightoutcome);
        Assert.False(scene.roots["Fight"].activeSelf);
    }

    [Fact]
    public void a_tapped_monster_in_range_takes_the_weapon_hit_one_out_of_range_is_refused_and_the_last_kill_wins()
    {
        Scene scene = Scene.build();
        FightSceneManagement f = fight(scene, 1); //rats
        List<fightunitClass> rats = f.calculator.all_monsters;
        turn_of(f, 5);
        f.players[5].plsp = 0;
        f.move_monster_to(0, 1, 5);
        f.move_monster_to(1, 2, 6); //Oskar at 2,5 is boxed in by Maren, Lyra and two rats
        f.move_monster_to(2, 5, 5);
        scene.run("tap 5 5");
        // Oskar's weapon reaches only 1 tile, so the rat at 5,5 is refused and the timer stays 0.
        Assert.Equal("The rat is out of range (which is 1).", f.fightmessages[f.fightmessages.Count - 1]);
        Assert.Equal(0, f.calculator.fight_playerdata[5].playertimer);
        // 100 hp keeps the hit from killing, so the lost hp shows.
        rats[0].hp = rats[0].hpmax = 100;
        scene.run("tap 1 5");
        // The message is found by its "Oskar" prefix, since other messages may follow it.
        Assert.StartsWith("Oskar hits the rat for ", f.fightmessages.Find(m => m.StartsWith("Oskar")));
        Assert.True(rats[0].hp < 100);
        Assert.NotEqual(5, f.playeracting);

        // the bow reaches the rat across the field, and the flaming arrows burn
        turn_of(f, 2);
        // Lyra's flaming arrows are switched on, and every other rat is removed, so killing rat 0
        // at 1 hp ends the fight.
        f.QA_script.execute_flamearrows_skill(2, 1, true);
        for (int m = 1; m < rats.Count; m++) {
            f.calculator.remove_a_monster(m);
        }
        rats[0].hp = 1;
        scene.run("tap 1 5");
        // The shot line is second to last, with one message after it, and the kill gives victory.
        Assert.StartsWith("Lyra shoots a flaming arrow at the rat for ", f.fightmessages[f.fightmessages.Count - 2]);
        Assert.Equal("victory", f.fightoutcome);
    }
}
