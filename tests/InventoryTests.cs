/*
 * Drives the inventory screen of a built Scene through scripted clicks and checks the text, panels
 * and party data it leaves behind. Most tests go through open, which sends go_to_inventory with
 * three flags for shop, loot and fight mode and waits a second before handing back the scene.
 * Tests that must stage a shop, a loot list or a pending level-up call Scene.build and
 * go_to_inventory themselves, so the staging lands before the screen opens. Several tests end by
 * reading key_state on SceneManagement, the view name the inventory leaves behind.
 */
using System.Collections.Generic;
using SpriteTile;
using UnityEngine;
using UnityEngine.UI;
using anon;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Reads the Text component of a UI object; an object without one makes the .text access throw
    /// a null reference.
    /// </summary>
    static string text(GameObject go)
    {
        return go.GetComponent<Text>().text;
    }

    /// <summary>
    /// The argument is three words passed as they stand after the method name, shop then loot then
    /// fight, so "false false true" opens the screen from a fight.
    /// </summary>
    static Scene open(string shop_loot_fight)
    {
        Scene scene = Scene.build();
        scene.run("click SceneManagement.go_to_inventory " + shop_loot_fight);
        // Callers read the screen only after this one-second wait.
        scene.wait(1f);
        return scene;
    }

    [Fact]
    public void stats_pages_show_the_player_and_frame_what_he_cannot_equip()
    {
        Scene scene = open("false false false");
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        // Opening the inventory leaves the World root inactive.
        Assert.False(scene.roots["World"].activeSelf);
        Assert.Equal("Gareth ( Level 1 )\nFighter ( Class Level 1 )\nNext Level: 100 more XP", text(inv.Char_classtext));
        Assert.Equal("27", text(inv.Char_ACslicetext));
        Assert.Equal("150", text(inv.Char_goldtext));
        Assert.True(inv.equipmentslot_pics[3].activeSelf);
        Assert.True(inv.equipmentslot_blankpics[0].activeSelf);
        Assert.Equal(Color.red, inv.invstash_frame_pics[4].GetComponent<Image>().color); // sling: dexterity 12
        Assert.Equal(Color.white, inv.invstash_frame_pics[0].GetComponent<Image>().color);
        // Selecting player 1 and switching to resists hides CharDetailsPanel; the attack view then
        // sets key_state to "inv attack view".
        scene.run("click InventoryScreenHandler.playerclick_inv 1");
        scene.run("click InventoryScreenHandler.change_display_to_resiststats true");
        Assert.False(inv.CharDetailsPanel.activeSelf);
        Assert.Contains("COLD: 5%", text(inv.ResistDetailsPanel));
        scene.run("click InventoryScreenHandler.change_display_to_attackstats true");
        Assert.True(inv.AttackDetailsPanel.activeSelf);
        Assert.Contains("DAMAGE: 7 - 15", text(inv.AttackDetailsPanel));
        Assert.Equal("inv attack view", scene.get<SceneManagement>().key_state);
    }

    [Fact]
    public void level_up_raises_the_player_and_returns_to_the_char_page()
    {
        Scene scene = Scene.build();
        Playerclass gareth = scene.get<Gamedata>().player_data[0];
        // pllevelups is raised before go_to_inventory, so LevelUpBtn is already shown when the
        // screen opens.
        gareth.pllevelups = 1;
        scene.run("click SceneManagement.go_to_inventory false false false");
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        Assert.True(inv.LevelUpBtn.activeSelf);
        // One level-up takes level and class level from 1 to 2, grants 3 points, lifts max HP
        // above the starting 34 and sets plbaseAC_slice to 5, matching the "+ 5/5/5" bonus text.
        scene.run("click InventoryScreenHandler.execute_levelup");
        Assert.Equal(2, gareth.pllevel);
        Assert.Equal(2, gareth.plclasslevel);
        Assert.Equal(3, gareth.plleveluppoints);
        Assert.True(gareth.plhpmax > 34);
        Assert.Equal("BONUS: ARMOR CLASS + 5/5/5", text(inv.LevelUpExtraText));
        Assert.Equal(5, gareth.plbaseAC_slice);
        Assert.StartsWith("AS A FIGHTER", text(inv.LevelUpHelpText));
        scene.run("click InventoryScreenHandler.exit_levelupscreen");
        Assert.False(inv.LevelUpPanel.activeSelf);
        Assert.False(inv.LevelUpBtn.activeSelf);
        // The char page shows 27 + 5 = 32 once the bonus is in.
        Assert.Equal("32", text(inv.Char_ACslicetext));
        Assert.Equal("inv char view", scene.get<SceneManagement>().key_state);
    }

    /// <summary>
    /// Returns the base max HP gained by one level-up at a given difficulty, measured from the
    /// starting 34. Each call builds a fresh scene, so calls do not affect each other.
    /// </summary>
    static int hp_gain_at_difficulty(int difficulty)
    {
        Scene scene = open("false false false");
        scene.get<SaveLoadScript>().difficulty = difficulty;
        Playerclass gareth = scene.get<Gamedata>().player_data[0];
        // Seeding after the difficulty is set and right before the level-up gives every difficulty
        // the same seed.
        scene.run("seed 5");
        scene.run("click InventoryScreenHandler.execute_levelup");
        return gareth.plbasehpmax - 34;
    }

    [Fact]
    public void level_up_health_shrinks_above_difficulty_five()
    {
        // Difficulties 1 and 5 give equal gains; at 15 even double the gain stays below the gain
        // at 5, e.g. a gain of 8 at 5 allows at most 3 at 15.
        Assert.Equal(hp_gain_at_difficulty(1), hp_gain_at_difficulty(5));
        Assert.True(hp_gain_at_difficulty(15) * 2 < hp_gain_at_difficulty(5));
    }

    [Fact]
    public void skills_and_spells_tabs_name_only_what_the_party_knows()
    {
        Scene scene = open("false false false");
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        // Slot 5 shows a placeholder for a skill the party does not know; the spell tab then shows
        // SpellGroupSelectPanel instead of SkillGroupSelectPanel.
        scene.run("click InventoryScreenHandler.change_display_to_skill_abilities");
        Assert.Equal("RAGE", text(inv.SpellSkillslot_text[0]));
        Assert.Equal("UNKNOWN\nSKILL", text(inv.SpellSkillslot_text[5])); // TANK STANCE
        scene.run("click InventoryScreenHandler.change_display_to_spell_abilities");
        Assert.True(inv.SpellGroupSelectPanel.activeSelf);
        Assert.False(inv.SkillGroupSelectPanel.activeSelf);
        Assert.Equal("REPLENISH", text(inv.SpellSkillslot_text[0]));
        Assert.Equal("UNKNOWN\nSPELL", text(inv.SpellSkillslot_text[1]));
        Assert.Equal("inv spell view", scene.get<SceneManagement>().key_state);
    }

    [Fact]
    public void shop_specials_price_sell_and_identify_the_party_items()
    {
        Scene scene = Scene.build();
        // The shop is configured and handed over before go_to_inventory opens the screen in shop
        // mode.
        NPCclass.shopstats shop = new NPCclass.shopstats();
        shop.buy_percent = 50;
        shop.id_percent = 40;
        shop.id_able_itemclasses.Add("ring");
        scene.get<InventoryScreenHandler>().hand_over_shop(shop);
        scene.run("click SceneManagement.go_to_inventory true false false");
        scene.wait(1f);
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        Partyclass party = scene.get<Gamedata>().party_data;
        scene.run("click InventoryScreenHandler.SpecialsBtn_clicked");
        // Selecting a special only previews it in SpecialOutcomeText; nothing changes until
        // special_execute_Btn_clicked. Selling the stash previews 3 items for 86, so executing it
        // takes gold from 150 to 236 and empties the stash.
        scene.run("click InventoryScreenHandler.sell_all_stash_special_selected");
        Assert.Equal("3 items affected.\nPrice: 86", text(inv.SpecialOutcomeText));
        scene.run("click InventoryScreenHandler.special_execute_Btn_clicked");
        Assert.Equal(236, party.partygold);
        Assert.Empty(party.partystashitems);
        Assert.Equal("PARTY GOLD: 236", text(inv.SpecialPartygoldText));
        // The bland-sell preview counts 4 items but is never executed.
        scene.run("click InventoryScreenHandler.sell_all_bland_special_selected");
        Assert.StartsWith("4 items affected.", text(inv.SpecialOutcomeText));
        // With 10 gold the 22-gold identify cost is too much and SpecialDoItBtn is hidden; with 30
        // it runs and leaves 30 - 22 = 8.
        party.partygold = 10;
        scene.run("click InventoryScreenHandler.id_all_special_selected");
        Assert.Equal("1 item affected.\nPrice: 22 (TOO MUCH !)", text(inv.SpecialOutcomeText));
        Assert.False(inv.SpecialDoItBtn.activeSelf);
        party.partyinvitems.Find(it => it.identified.Equals("YES")).identified = null; //the preview leaves it out, so must the price
        party.partygold = 30;
        scene.run("click InventoryScreenHandler.id_all_special_selected");
        Assert.Equal("1 item affected.\nPrice: 22", text(inv.SpecialOutcomeText));
        scene.run("click InventoryScreenHandler.special_execute_Btn_clicked");
        Assert.Equal(8, party.partygold);
        // prohibit_sell is set on the same shop object after hand_over_shop and still takes effect
        // at the next selection.
        shop.prohibit_sell = true;
        scene.run("click InventoryScreenHandler.sell_all_inv_special_selected");
        Assert.Equal("The shopowner does not buy items.", text(inv.SpecialOutcomeText));
        scene.run("click InventoryScreenHandler.BackFromSpecialsBtn_clicked");
        Assert.False(inv.ShopSpecialsPanel.activeSelf);
        Assert.Equal("inv char view", scene.get<SceneManagement>().key_state);
    }

    [Fact]
    public void loot_intro_warns_about_loot_left_and_returns_to_the_world_without()
    {
        Scene scene = Scene.build();
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        // Two blank items, 30 gold and two Int2 spellbook entries; the header counts the entries,
        // 1/2 then 2/2, and the minus and plus buttons hide at the first and last entry.
        List<Itemclass> items = new List<Itemclass> { new Itemclass(), new Itemclass() };
        inv.hand_over_loot(items, 30, new List<Int2> { new Int2(1, 2), new Int2(2, 0) });
        scene.run("click SceneManagement.go_to_inventory false true false");
        Assert.Equal("2 ITEMS", text(inv.LootItemsfoundText));
        Assert.Equal("30 GOLD", text(inv.LootGoldfoundText));
        Assert.Equal("SPELLBOOKS FOUND 1/2:", text(inv.Loot_bookheader));
        Assert.Equal("NATURE SPELLBOOK\nCLASS 1", text(inv.Loot_booktitle));
        Assert.False(inv.Loot_bookMinusBtn.activeSelf);
        scene.run("click InventoryScreenHandler.next_spellbook");
        Assert.Equal("SPELLBOOKS FOUND 2/2:", text(inv.Loot_bookheader));
        Assert.True(inv.Loot_bookMinusBtn.activeSelf);
        Assert.False(inv.Loot_bookPlusBtn.activeSelf);
        // Leaving with items still in the loot raises LootWarningPanel instead of returning.
        scene.run("click InventoryScreenHandler.hide_lootintroscreen");
        scene.run("click InventoryScreenHandler.check_for_return_from_inventory");
        Assert.True(inv.LootWarningPanel.activeSelf);
        // Emptying the handed-over list lets the next return attempt go on to the loading popup
        // with a non-empty hint and, after a second, back to the World root in walk view.
        items.Clear();
        scene.run("click InventoryScreenHandler.hide_warningscreen");
        scene.run("click InventoryScreenHandler.check_for_return_from_inventory");
        Assert.True(inv.LoadingPopupPanel.activeSelf);
        Assert.NotEqual(string.Empty, text(inv.LoadingPopupHintLabel));
        scene.wait(1f);
        Assert.False(scene.get<SceneManagement>().InventoryCanvas.activeSelf);
        Assert.True(scene.roots["World"].activeSelf);
        Assert.Equal("walk view", scene.get<SceneManagement>().key_state);
    }

    [Fact]
    public void inventory_opened_in_a_fight_returns_to_it_and_destroyed_gear_leaves()
    {
        Scene scene = open("false false true");
        InventoryScreenHandler inv = scene.get<InventoryScreenHandler>();
        Playerclass gareth = scene.get<Gamedata>().player_data[0];
        // Destroying slot 4 of player 0 marks it "empty", drops plAC_slice to 11 and hides its
        // picture; slot 12 is rejected with a LogError that Play.output captures from the console.
        inv.execute_equipped_item_destruction_from_external(0, 4, true);
        Assert.Equal("empty", gareth.playerequipmenttracker[4]);
        Assert.Equal(11, gareth.plAC_slice);
        Assert.False(inv.equipmentslot_pics[4].activeSelf);
        string log = Play.output(() => inv.execute_equipped_item_destruction_from_external(0, 12, false));
        Assert.Contains("LogError: not a valid equipment slot to destroy: player 0, slot 12", log);
        // The screen was opened with the fight flag, so returning reactivates the Fight root and
        // leaves World hidden.
        scene.run("click InventoryScreenHandler.check_for_return_from_inventory");
        scene.wait(1f);
        Assert.True(scene.roots["Fight"].activeSelf);
        Assert.False(scene.roots["World"].activeSelf);
        Assert.Equal("fightturn view", scene.get<SceneManagement>().key_state);
    }
}
