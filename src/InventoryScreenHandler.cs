/*
 * Drives the loot and shop-specials side of the inventory screen: a blanket visibility toggle for
 * its UI objects, the loot intro and leave-loot warning overlays with paging through found
 * spellbooks, and the shop's bulk actions that sell all stash, all inventory, all cursed or all
 * bland items, or identify everything at once. Each bulk action runs in two passes: a
 * *_special_selected method prices the affected items and arms the DO IT button, then
 * special_execute_Btn_clicked repeats the same scan while removing or identifying items and moving
 * gold. The pricing helpers read the shared fields activeitemID and party.invorstashshown instead
 * of taking parameters, so every scan saves invorstashshown, points both fields at the list and
 * slot being priced, and restores invorstashshown afterwards. Key-input states are switched
 * through SceneManagement alongside each panel change, and SpecialsBtn_clicked saves the state
 * that BackFromSpecialsBtn_clicked later restores.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SpriteTile;
using anon;

public partial class InventoryScreenHandler : ManagersThatResizeStuff {

    /// <summary>
    /// Sets the active state of every panel, button and slot image of the inventory screen to value
    /// in one sweep, so a caller can hide or reveal the whole screen without touching each object.
    /// </summary>
    private void flip_all_setactives(bool value) {

        // When avoid_visual_flipping is true the method does nothing at all, and every object
        // keeps whatever active state it already had.
        if (SceneMgr.GetComponent<SceneManagement>().avoid_visual_flipping == false) {
            InventorySelectPanel.SetActive(value);
            InventorySortPanel.SetActive(value);
            InventoryChangePanel.SetActive(value);
            InventoryBigContentPanel.SetActive(value);
            PartyItemsPlusBtn.SetActive(value);
            PartyItemsEndBtn.SetActive(value);
            PartyItemsMinusBtn.SetActive(value);
            // The loop bounds are fixed sizes, not array lengths: invstash_slot_pics needs at
            // least 16 entries, and the loops below need 9 spellbooks, 12 equipment slots, 8 shop
            // slots, 12 loot slots, 8 spell or skill slots, 8 weapon action rows and 10 comparison
            // rows, or indexing throws.
            for (int i = 0; i < 16; i++) {
                invstash_slot_pics[i].SetActive(value);
            }
            ItemButtonPanel.SetActive(value);
            EquipBtn.SetActive(value);
            RemoveBtn.SetActive(value);
            ToStashBtn.SetActive(value);
            SeeClassBtn.SetActive(value);
            ToInvBtn.SetActive(value);
            CompareBtn.SetActive(value);
            SwapBtn.SetActive(value);
            EquipAsSecondBtn.SetActive(value);
            TalentpointPanel.SetActive(value);
            RaiseSTRBtn.SetActive(value);
            RaiseDEXBtn.SetActive(value);
            RaiseSpellInfoPanel.SetActive(value);
            RaiseSpellImage.SetActive(value);
            for (int i = 0; i < 9; i++) {
                SpellBooks[i].SetActive(value);
            }
            RaiseSpellBtn.SetActive(value);
            DimTraderHeaderPanel.SetActive(value);
            DimTakerHeaderPanel.SetActive(value);
            EnhancerPanel.SetActive(value);
            EnhanceActionsPanel.SetActive(value);
            BookStorePanel.SetActive(value);
            RaiseSkillInfoPanel.SetActive(value);
            RaiseSkillImage.SetActive(value);
            TrainerMinusBtn.SetActive(value);
            TrainerPlusBtn.SetActive(value);
            TrainerImage.SetActive(value);
            WeaponDetailPanel.SetActive(value);
            EquipmentPanel.SetActive(value);
            for (int i = 0; i < 12; i++) {
                equipmentslot_pics[i].SetActive(value);
                equipmentslot_blankpics[i].SetActive(value);
            }
            ItemNarrativePanel.SetActive(value);
            SpellNarrativePanel.SetActive(value);
            SpellNarrativeImage.SetActive(value);
            SkillNarrativePanel.SetActive(value);
            SkillNarrativeImage.SetActive(value);
            InvModeSelectPanel.SetActive(value);
            ShopBtn.SetActive(value);
            LootBtn.SetActive(value);
            AbilitiesModeSelectPanel.SetActive(value);
            ShopHeaderPanel.SetActive(value);
            BuyBtn.SetActive(value);
            SellBtn.SetActive(value);
            CompareShopBtn.SetActive(value);
            IdentifyBtn.SetActive(value);
            ShopContentPanel.SetActive(value);
            for (int i = 0; i < 8; i++) {
                shopslot_pics[i].SetActive(value);
            }
            ShopSortPanel.SetActive(value);
            ShopChangePanel.SetActive(value);
            ShopItemsPlusBtn.SetActive(value);
            ShopItemsMinusBtn.SetActive(value);
            ShopSeeClassBtn.SetActive(value);
            InvStatsModePanel.SetActive(value);
            CharDetailsPanel.SetActive(value);
            LevelUpBtn.SetActive(value);
            AttackDetailsPanel.SetActive(value);
            ResistDetailsPanel.SetActive(value);
            LootChangePanel.SetActive(value);
            LootItemsPlusBtn.SetActive(value);
            LootItemsMinusBtn.SetActive(value);
            LootSeeClassBtn.SetActive(value);
            LootContentPanel.SetActive(value);
            for (int i = 0; i < 12; i++) {
                lootslot_pics[i].SetActive(value);
            }
            LootActionPanel.SetActive(value);
            LootTakeAllBtn.SetActive(value);
            LootToInvBtn.SetActive(value);
            LootToStashBtn.SetActive(value);
            CompareLootBtn.SetActive(value);
            SpellGroupSelectPanel.SetActive(value);
            SkillGroupSelectPanel.SetActive(value);
            // Unlike every other object in this sweep, this panel is always set active regardless
            // of value, so hiding the screen still leaves it on.
            SpellsSkillsPanel.SetActive(true); //should always be true, dummy.
            for (int i = 0; i < 8; i++) {
                SpellSkillslot_image[i].SetActive(value);
                SpellSkillslot_image[i].SetActive(value);
            }
            WeaponActionChoicePanel.SetActive(value);
            for (int i = 0; i < 8; i++) {
                WeaponActionPanels[i].SetActive(value);
                WeaponActionTickedImages[i].SetActive(value);
                WeaponActionChoiceBtns[i].SetActive(value);
                WeaponActionRedcrossImages[i].SetActive(value);
            }
            ComparisonPanel.SetActive(value);
            for (int i = 0; i < 10; i++) {
                CompareResultPanels[i].SetActive(value);
                CompareLeftPlusses[i].SetActive(value);
                CompareRightPlusses[i].SetActive(value);
                CompareEquals[i].SetActive(value);
            }
            ShopSpecialsPanel.SetActive(value);
            SpecialPleaseselectText.SetActive(value);
            SellStashChoiceBtn.SetActive(value);
            SellStashSelectedImage.SetActive(value);
            SellInvChoiceBtn.SetActive(value);
            SellInvSelectedImage.SetActive(value);
            IdAllChoiceBtn.SetActive(value);
            IdAllSelectedImage.SetActive(value);
            SellCursedChoiceBtn.SetActive(value);
            SellCursedSelectedImage.SetActive(value);
            SellBlandChoiceBtn.SetActive(value);
            SellBlandSelectedImage.SetActive(value);
            SpecialDoItBtn.SetActive(value);
            LootIntroPanel.SetActive(value);
            LootNoSpellbooksText.SetActive(value);
            Loot_bookpic.SetActive(value);
            Loot_bookPlusBtn.SetActive(value);
            Loot_bookMinusBtn.SetActive(value);
            LootWarningPanel.SetActive(value);
            LoadingPopupPanel.SetActive(value);
            LevelUpPanel.SetActive(value);
            QuickActionsPanel.SetActive(value);
        };

    }


    /// <summary>
    /// Dismisses the leave-loot warning and puts input back into the loot view; the safety key
    /// state is set before the panel changes and the slow change to "inv loot view" comes after it.
    /// </summary>
    public void hide_warningscreen() {
        SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
        LootWarningPanel.SetActive(false);
        SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("inv loot view");

    }


    /// <summary>
    /// Handles leaving the inventory screen: in loot mode with items still on the ground it stops
    /// and shows a warning instead, otherwise it shows the loading popup and arms a short timer
    /// tagged "return_from_inv" instead of returning at once.
    /// </summary>
    public void check_for_return_from_inventory() {


        // Only loot mode can be interrupted; shop mode, and any other value of shop_or_loot_mode,
        // skips straight to the timer setup after this block.
        if (shop_or_loot_mode.Equals("loot")) {
            // Any remaining loot item, even one, triggers the warning; the method then returns
            // without arming the timer, so the return only happens if the warning path later calls
            // this again or leaves by another route.
            if (lootitems.Count > 0) {
                SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
                LootWarningPanel.SetActive(true);
                SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("inv loot warning view");
                return;
            }
            else {
                // The three waiting_* fields are set together: the flag, a trigger time 0.05
                // seconds after now, and the tag naming what the timer is for.
                LoadingPopupPanel.SetActive(true);
                LoadingPopupHintLabel.GetComponent<Text>().text = "" + Wiki_mgr.give_random_hint();
                waiting_on_timer = true;
                waiting_timertrigger = Time.time + 0.05f;
                waiting_for_what = "return_from_inv";
                return;
            }
        }

        // Same popup and timer setup as the empty-loot branch above, reached by every mode other
        // than loot.
        LoadingPopupPanel.SetActive(true);
        LoadingPopupHintLabel.GetComponent<Text>().text = "" + Wiki_mgr.give_random_hint();
        waiting_on_timer = true;
        waiting_timertrigger = Time.time + 0.05f;
        waiting_for_what = "return_from_inv";
        

    }


    public void hide_lootintroscreen() {
        SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
        Music_mgr.play_function_music(2, 1.1f);
        LootIntroPanel.SetActive(false);
        SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("inv loot view");

    }


    /// <summary>
    /// Fills the loot intro overlay with the item count, gold found and the first found spellbook,
    /// then shows it.
    /// </summary>
    void display_lootoverlay() {

        // Counts are worded by number: 0 gives "NO ITEMS", 1 gives "1 ITEM", and 3 gives "3
        // ITEMS".
        if (lootitems.Count < 1) {
            LootItemsfoundText.GetComponent<Text>().text = "NO ITEMS";
        }
        else if (lootitems.Count == 1) {
            LootItemsfoundText.GetComponent<Text>().text = "1 ITEM";
        }
        else
            LootItemsfoundText.GetComponent<Text>().text = string.Empty + lootitems.Count + " ITEMS";

        // Zero and negative gold both read "NO GOLD"; 40 reads "40 GOLD".
        if (lootgoldgain < 1) {
            LootGoldfoundText.GetComponent<Text>().text = "NO GOLD";
        }
        else
            LootGoldfoundText.GetComponent<Text>().text = string.Empty + lootgoldgain + " GOLD";

        // The index is reset to 0 before showing, so each time the overlay opens it starts at the
        // first book rather than where a previous viewing left off.
        if (loot_spellbooks.Count > 0) {
            LootNoSpellbooksText.SetActive(false);
            spellbookshown_index = 0;
            show_spellbook_found();
        }
        else {
            // With no books, the header, title, picture and both paging buttons are cleared or
            // hidden, and the matching paging keys are disabled so keyboard input cannot page
            // either.
            LootNoSpellbooksText.SetActive(true);
            Loot_bookheader.GetComponent<Text>().text = string.Empty;
            Loot_booktitle.GetComponent<Text>().text = string.Empty;
            Loot_bookpic.SetActive(false);
            Loot_bookPlusBtn.SetActive(false);
            Loot_bookMinusBtn.SetActive(false);
            SceneMgr.GetComponent<SceneManagement>().change_key_active("lootintro prev book", false);
            SceneMgr.GetComponent<SceneManagement>().change_key_active("lootintro next book", false);
        }

        LootIntroPanel.SetActive(true);
    }



    /// <summary>
    /// Steps forward one spellbook; the guard mirrors the visibility rule for the plus button in
    /// show_spellbook_found, so reaching the else branch means a click arrived on a button that
    /// should have been hidden.
    /// </summary>
    public void next_spellbook() {
        if (loot_spellbooks.Count > spellbookshown_index + 1) {
            spellbookshown_index++;
            show_spellbook_found();
            Music_mgr.play_turnpage_sound();
        }
        else {
            Debug.LogError("spellbook + should not have been visible, yet click occured");
        }

    }

    /// <summary>
    /// Steps back one spellbook; the index never goes below 0, and a click at index 0 only logs an
    /// error.
    /// </summary>
    public void prev_spellbook() {
        if (spellbookshown_index > 0) {
            spellbookshown_index--;

            show_spellbook_found();
            Music_mgr.play_turnpage_sound();
        }
        else {
            Debug.LogError("spellbook - should not have been visible, yet click occured");
        }

    }

    /// <summary>
    /// Draws the spellbook at spellbookshown_index, updating the header, the paging buttons and
    /// keys, the title and the picture; an index past the end of loot_spellbooks only logs an error
    /// and changes nothing.
    /// </summary>
    void show_spellbook_found() {
        if (loot_spellbooks.Count > spellbookshown_index) {
            // The header shows a 1-based position: with index 1 and three books it reads
            // "SPELLBOOKS FOUND 2/3:", while a single book gets the plain "SPELLBOOK FOUND:"
            // header without numbers.
            int shown_linebottom = spellbookshown_index + 1;
            int shown_linetop = loot_spellbooks.Count;
            if (loot_spellbooks.Count == 1) {
                Loot_bookheader.GetComponent<Text>().text = "SPELLBOOK FOUND:";
            }
            else {
                Loot_bookheader.GetComponent<Text>().text = "SPELLBOOKS FOUND " + shown_linebottom + "/" + shown_linetop + ":";
            }
            // Buttons and keys use the same tests: next is available while another book follows
            // the current one, previous while the index is above 0; with three books at index 2
            // only previous is on.
            Loot_bookPlusBtn.SetActive(loot_spellbooks.Count > spellbookshown_index + 1);
            Loot_bookMinusBtn.SetActive(spellbookshown_index > 0);
            SceneMgr.GetComponent<SceneManagement>().change_key_active("lootintro next book", (loot_spellbooks.Count > spellbookshown_index + 1));
            SceneMgr.GetComponent<SceneManagement>().change_key_active("lootintro prev book", (spellbookshown_index > 0));

            int cl; int book_ID;
            // Each loot_spellbooks entry packs two ints: x is passed as cl and y as the book ID,
            // which also selects the picture.
            cl = loot_spellbooks[spellbookshown_index].x;
            book_ID = loot_spellbooks[spellbookshown_index].y;
            Loot_booktitle.GetComponent<Text>().text = give_spellbook_name(cl, book_ID);
            Loot_bookpic.GetComponent<Image>().sprite = pic_ref.give_spellbook_pic(book_ID);
            Loot_bookpic.SetActive(true);
            
        }
        else {
            Debug.LogError("not a valid book index: " + spellbookshown_index);
        }

    }









    /// <summary>
    /// First pass of the sell-all-stash special: marks the choice, prices every stash item and
    /// reports the count and total without changing anything.
    /// </summary>
    public void sell_all_stash_special_selected() {
        unselect_all_specials();
        SpecialsChoiceSelected = "sell_all_stash";
        SellStashChoiceBtn.SetActive(false);
        SellStashSelectedImage.SetActive(true);
        // string.Empty + copies the current view value so it can be put back after the pricing
        // loop, which depends on invorstashshown being "stash".
        string save_stash_or_inv = string.Empty + party.invorstashshown;
        party.invorstashshown = "stash";
        int total_price = 0;


        int count = party.partystashitems.Count;
        // relevant_price_to_sell_to_shop takes no arguments and prices the item at activeitemID in
        // the list named by invorstashshown, which is why the loop index is written into
        // activeitemID before each call.
        for (int i = count - 1; i > -1; i--) {
            activeitemID = i;
            total_price = total_price + relevant_price_to_sell_to_shop();
        }

        party.invorstashshown = string.Empty + save_stash_or_inv;
        SpecialPleaseselectText.SetActive(false);
        // The total is computed first but not shown when the shop refuses to buy; DO IT stays
        // hidden, so execution cannot start.
        if (shop.prohibit_sell == true) {
            SpecialOutcomeText.GetComponent<Text>().text = "The shopowner does not buy items.";
            SpecialDoItBtn.SetActive(false);
            return;
        }
        // With 2 or more items the text reads "N items affected." plus the price, with exactly 1
        // "1 item affected.", and an empty stash hides DO IT.
        if (count > 1) {
            SpecialOutcomeText.GetComponent<Text>().text = count + " items affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else if (count == 1) {
            SpecialOutcomeText.GetComponent<Text>().text = count + " item affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else {
            SpecialOutcomeText.GetComponent<Text>().text = "No stash items.";
            SpecialDoItBtn.SetActive(false);
        }
    }



    /// <summary>
    /// Same as the stash version but over party.partyinvitems, with "inv" as the temporary view and
    /// its own empty message.
    /// </summary>
    public void sell_all_inv_special_selected() {
        unselect_all_specials();
        SpecialsChoiceSelected = "sell_all_inv";
        SellInvChoiceBtn.SetActive(false);
        SellInvSelectedImage.SetActive(true);
        string save_stash_or_inv = string.Empty + party.invorstashshown;
        party.invorstashshown = "inv";
        int total_price = 0;


        int count = party.partyinvitems.Count;
        for (int i = count - 1; i > -1; i--) {
            activeitemID = i;
            total_price = total_price + relevant_price_to_sell_to_shop();
        }

        party.invorstashshown = string.Empty + save_stash_or_inv;
        SpecialPleaseselectText.SetActive(false);
        if (shop.prohibit_sell == true) {
            SpecialOutcomeText.GetComponent<Text>().text = "The shopowner does not buy items.";
            SpecialDoItBtn.SetActive(false);
            return;
        }
        if (count > 1) {
            SpecialOutcomeText.GetComponent<Text>().text = count + " items affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else if (count == 1) {
            SpecialOutcomeText.GetComponent<Text>().text = count + " item affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else {
            SpecialOutcomeText.GetComponent<Text>().text = "No inventory\nitems.";
            SpecialDoItBtn.SetActive(false);
        }
    }


    /// <summary>
    /// First pass of identify-all: totals the ID price of every unidentified item the shop can
    /// identify across inventory, stash and all equipped gear, and arms DO IT only if the party can
    /// pay.
    /// </summary>
    public void id_all_special_selected() {
        unselect_all_specials();
        SpecialsChoiceSelected = "id_all";
        IdAllChoiceBtn.SetActive(false);
        IdAllSelectedImage.SetActive(true);
        string save_stash_or_inv = string.Empty + party.invorstashshown;
        int total_price = 0;
        int qty_affected = 0;

        party.invorstashshown = "inv";

        int count = party.partyinvitems.Count;
        for (int i = count - 1; i > -1; i--) {
            if (party.partyinvitems[i].identified == null) {
                continue;//dev safety check
            }
            // Only items whose identified is "NO" and whose item_class is in
            // shop.id_able_itemclasses count; & evaluates both sides, which is why the null check
            // above must come first.
            if (party.partyinvitems[i].identified.Equals("NO") & shop.id_able_itemclasses.Contains(party.partyinvitems[i].item_class)) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_id_at_shop();
                qty_affected++;
            }
        }

        // The view is switched to "stash" between loops so the same no-argument price helper reads
        // the stash list for the second loop.
        party.invorstashshown = "stash";

        count = party.partystashitems.Count;
        for (int i = count - 1; i > -1; i--) {
            if (party.partystashitems[i].identified == null) {
                continue;//dev safety check
            }
            if (party.partystashitems[i].identified.Equals("NO") & shop.id_able_itemclasses.Contains(party.partystashitems[i].item_class)) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_id_at_shop();
                qty_affected++;
            }
        }

        party.invorstashshown = string.Empty + save_stash_or_inv;

        // Equipped items are walked over 6 players and 12 slots each and priced through the
        // item-taking helper, so activeitemID and invorstashshown play no part here.
        for (int k = 0; k < 6; k++) {
            for (int i = 0; i < 12; i++) {
                // & binds tighter than &&, so the identified and class checks only run when the
                // slot tracker reads "filled"; unlike the lists above, a null identified on
                // equipped gear is not skipped.
                if (players[k].playerequipmenttracker[i].Equals("filled") && players[k].playerequipment[i].identified.Equals("NO") & shop.id_able_itemclasses.Contains(players[k].playerequipment[i].item_class)) {
                    total_price = total_price + relevant_price_to_id_at_shop_with_item(players[k].playerequipment[i]);
                    qty_affected++;
                }
            }
        }



        SpecialPleaseselectText.SetActive(false);
        if (qty_affected > 1) {
            SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " items affected." + "\nPrice: " + total_price;
            // Unlike the sell specials, identify costs gold: with 100 gold and a total of 120 the
            // text gains "(TOO MUCH !)" and DO IT stays hidden.
            if (party.partygold < total_price) {
                SpecialDoItBtn.SetActive(false);
                SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " items affected." + "\nPrice: " + total_price + " (TOO MUCH !)";
            }
            else {
                SpecialDoItBtn.SetActive(true);
            }
        }
        else if (qty_affected == 1) {
            SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " item affected." + "\nPrice: " + total_price;
            if (party.partygold < total_price) {
                SpecialDoItBtn.SetActive(false);
                SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " item affected." + "\nPrice: " + total_price + " (TOO MUCH !)";
            }
            else {
                SpecialDoItBtn.SetActive(true);
            }
        }
        else {
            SpecialOutcomeText.GetComponent<Text>().text = "No unidentified items\nthe owner can ID.";
            SpecialDoItBtn.SetActive(false);
        }
    }




    /// <summary>
    /// First pass of sell-all-cursed: prices identified items with a curse value of 0 or more from
    /// inventory and stash; unidentified items are never included even when cursed.
    /// </summary>
    public void sell_all_cursed_special_selected() {
        unselect_all_specials();
        SpecialsChoiceSelected = "sell_all_cursed";
        SellCursedChoiceBtn.SetActive(false);
        SellCursedSelectedImage.SetActive(true);
        string save_stash_or_inv = string.Empty + party.invorstashshown;
        int total_price = 0;
        int qty_affected = 0;

        party.invorstashshown = "inv";

        int count = party.partyinvitems.Count;
        for (int i = count - 1; i > -1; i--) {
            if (party.partyinvitems[i].identified == null) {
                continue;//dev safety check
            }
            // curse > -1 treats -1 as the uncursed value, so an item with curse 0 is counted.
            if (party.partyinvitems[i].curse > -1 & party.partyinvitems[i].identified.Equals("YES")) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_sell_to_shop();
                qty_affected++;
            }
        }

        party.invorstashshown = "stash";

        count = party.partystashitems.Count;
        for (int i = count - 1; i > -1; i--) {
            if (party.partystashitems[i].identified == null) {
                continue;//dev safety check
            }
            if (party.partystashitems[i].curse > -1 & party.partystashitems[i].identified.Equals("YES")) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_sell_to_shop();
                qty_affected++;
            }
        }

        party.invorstashshown = string.Empty + save_stash_or_inv;
        SpecialPleaseselectText.SetActive(false);
        if (shop.prohibit_sell == true) {
            SpecialOutcomeText.GetComponent<Text>().text = "The shopowner does not buy items.";
            SpecialDoItBtn.SetActive(false);
            return;
        }
        if (qty_affected > 1) {
            SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " items affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else if (qty_affected == 1) {
            SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " item affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else {
            SpecialOutcomeText.GetComponent<Text>().text = "No cursed\nitems.";
            SpecialDoItBtn.SetActive(false);
        }
    }


    /// <summary>
    /// First pass of sell-all-bland, using is_this_item_bland as the filter for both lists.
    /// </summary>
    public void sell_all_bland_special_selected() {
        unselect_all_specials();
        SpecialsChoiceSelected = "sell_all_bland";
        SellBlandChoiceBtn.SetActive(false);
        SellBlandSelectedImage.SetActive(true);
        string save_stash_or_inv = string.Empty + party.invorstashshown;
        int total_price = 0;
        int qty_affected = 0;

        party.invorstashshown = "inv";

        int count = party.partyinvitems.Count;
        for (int i = count - 1; i > -1; i--) {
            if (is_this_item_bland(party.partyinvitems[i])) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_sell_to_shop();
                qty_affected++;
            }
        }

        party.invorstashshown = "stash";

        count = party.partystashitems.Count;
        for (int i = count - 1; i > -1; i--) {
            if (is_this_item_bland(party.partystashitems[i])) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_sell_to_shop();
                qty_affected++;
            }
        }

        party.invorstashshown = string.Empty + save_stash_or_inv;
        SpecialPleaseselectText.SetActive(false);
        if (shop.prohibit_sell == true) {
            SpecialOutcomeText.GetComponent<Text>().text = "The shopowner does not buy items.";
            SpecialDoItBtn.SetActive(false);
            return;
        }
        if (qty_affected > 1) {
            SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " items affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else if (qty_affected == 1) {
            SpecialOutcomeText.GetComponent<Text>().text = qty_affected + " item affected." + "\nPrice: " + total_price;
            SpecialDoItBtn.SetActive(true);
        }
        else {
            SpecialOutcomeText.GetComponent<Text>().text = "No bland\nitems.";
            SpecialDoItBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Decides whether an item is bland: never for insignia, and otherwise only when it has no
    /// prefix and no suffix and its condition index is below 4.
    /// </summary>
    bool is_this_item_bland(Itemclass theitem) {
        if (theitem.item_class.Equals("insignia")) return false;

        int cond_ID = item_creator.index_of_cond(theitem.condition);
        // A condition that index_of_cond does not recognise is logged and treated as not bland, so
        // it is never sold by this special.
        if (cond_ID == -1) {
            Debug.LogError("unsupported item condition: " + theitem.condition);
            return false;
        }
        // Both affixes must be the literal "<blank>"; with neither affix, a condition index of 3
        // is bland and 4 is not.
        if (theitem.suffix.Equals("<blank>") & theitem.prefix.Equals("<blank>") & cond_ID < 4)
            return true;
        return false;
    }


    /// <summary>
    /// Second pass of every special: rescans with the same filters as the matching
    /// *_special_selected method, applies the change, moves gold, then resets the panel through
    /// initialise_specials_panel.
    /// </summary>
    public void special_execute_Btn_clicked() {

        if (SpecialsChoiceSelected.Equals("sell_all_stash")) {
            string save_stash_or_inv = string.Empty + party.invorstashshown;
            party.invorstashshown = "stash";
            int total_price = 0;


            int count = party.partystashitems.Count;
            // The list is walked from the end because RemoveAt shifts later entries down; going
            // backwards only shifts entries already visited, so none is skipped.
            for (int i = count - 1; i > -1; i--) {
                activeitemID = i;
                // The price must be taken before RemoveAt, since the helper reads the item that
                // activeitemID still points to.
                total_price = total_price + relevant_price_to_sell_to_shop();
                party.partystashitems.RemoveAt(activeitemID);
            }

            // Selling always pays at least 1 gold: a total below 1 becomes 1, and so does one
            // whose addition would overflow int and turn partygold negative.
            if (total_price < 1 | party.partygold + total_price < 0) {
                total_price = 1;
            }
            party.partygold = party.partygold + total_price;
            Music_mgr.play_gold_sound();
            party.invorstashshown = string.Empty + save_stash_or_inv;
            initialise_specials_panel();
        }
        else if (SpecialsChoiceSelected.Equals("sell_all_inv")) {
            string save_stash_or_inv = string.Empty + party.invorstashshown;
            party.invorstashshown = "inv";
            int total_price = 0;


            int count = party.partyinvitems.Count;
            for (int i = count - 1; i > -1; i--) {
                activeitemID = i;
                total_price = total_price + relevant_price_to_sell_to_shop();
                party.partyinvitems.RemoveAt(activeitemID);
            }

            if (total_price < 1 | party.partygold + total_price < 0) {
                total_price = 1;
            }
            party.partygold = party.partygold + total_price;
            Music_mgr.play_gold_sound();
            party.invorstashshown = string.Empty + save_stash_or_inv;
            initialise_specials_panel();
        }
        else if (SpecialsChoiceSelected.Equals("id_all")) {
            string save_stash_or_inv = string.Empty + party.invorstashshown;
            int total_price = 0;

            party.invorstashshown = "inv";
            int count = party.partyinvitems.Count;
            for (int i = count - 1; i > -1; i--) {
                if (party.partyinvitems[i].identified == null) {
                    continue;//dev safety check
                }
                // The filter matches id_all_special_selected, so the charged total equals the
                // price shown before DO IT was pressed unless the lists changed between the two
                // passes.
                if (party.partyinvitems[i].identified.Equals("NO") & shop.id_able_itemclasses.Contains(party.partyinvitems[i].item_class)) {
                    activeitemID = i;
                    total_price = total_price + relevant_price_to_id_at_shop();
                    party.partyinvitems[i].identified = "YES";
                }
            }
            party.invorstashshown = "stash";
            count = party.partystashitems.Count;
            for (int i = count - 1; i > -1; i--) {
                if (party.partystashitems[i].identified == null) {
                    continue;//dev safety check
                }
                if (party.partystashitems[i].identified.Equals("NO") & shop.id_able_itemclasses.Contains(party.partystashitems[i].item_class)) {
                    activeitemID = i;
                    total_price = total_price + relevant_price_to_id_at_shop();
                    party.partystashitems[i].identified = "YES";
                }
            }
            for (int k = 0; k < 6; k++) {
                for (int i = 0; i < 12; i++) {
                    // Equipped gear is identified in place, in the players' own equipment arrays,
                    // without moving it.
                    if (players[k].playerequipmenttracker[i].Equals("filled") && players[k].playerequipment[i].identified.Equals("NO") & shop.id_able_itemclasses.Contains(players[k].playerequipment[i].item_class)) {
                        total_price = total_price + relevant_price_to_id_at_shop_with_item(players[k].playerequipment[i]);
                        players[k].playerequipment[i].identified = "YES";
                    }
                }
            }
            // Paying is clamped so partygold never goes below zero: a negative total, or one
            // larger than the gold held, becomes 0 before it is subtracted.
            if (total_price < 0 | party.partygold - total_price < 0) {
                total_price = 0;
            }
            party.partygold = party.partygold - total_price;
            Music_mgr.play_gold_sound();
            party.invorstashshown = string.Empty + save_stash_or_inv;
            initialise_specials_panel();
        }
        else if (SpecialsChoiceSelected.Equals("sell_all_cursed")) {
            string save_stash_or_inv = string.Empty + party.invorstashshown;
            int total_price = 0;

            party.invorstashshown = "inv";
            int count = party.partyinvitems.Count;
            for (int i = count - 1; i > -1; i--) {
                if (party.partyinvitems[i].identified == null) {
                    continue;//dev saft check
                }
                // Same filter as sell_all_cursed_special_selected; removal inside the backward
                // loop keeps the remaining indices valid.
                if (party.partyinvitems[i].curse > -1 & party.partyinvitems[i].identified.Equals("YES")) {
                    activeitemID = i;
                    total_price = total_price + relevant_price_to_sell_to_shop();
                    party.partyinvitems.RemoveAt(activeitemID);
                }
            }
            party.invorstashshown = "stash";
            count = party.partystashitems.Count;
            for (int i = count - 1; i > -1; i--) {
                if (party.partystashitems[i].identified == null) {
                    continue;//dev safety check
                }
                if (party.partystashitems[i].curse > -1 & party.partystashitems[i].identified.Equals("YES")) {
                    activeitemID = i;
                    total_price = total_price + relevant_price_to_sell_to_shop();
                    party.partystashitems.RemoveAt(activeitemID);
                }
            }
            if (total_price < 1 | party.partygold + total_price < 0) {
                total_price = 1;
            }
            party.partygold = party.partygold + total_price;
            Music_mgr.play_gold_sound();
            party.invorstashshown = string.Empty + save_stash_or_inv;
            initialise_specials_panel();
        }
        else if (SpecialsChoiceSelected.Equals("sell_all_bland")) {
            string save_stash_or_inv = string.Empty + party.invorstashshown;
            int total_price = 0;

            party.invorstashshown = "inv";
            int count = party.partyinvitems.Count;
            for (int i = count - 1; i > -1; i--) {

                // is_this_item_bland is called on each item before it is priced, so items with
                // unknown conditions log again here and are kept.
                if (is_this_item_bland(party.partyinvitems[i])) {
                    activeitemID = i;
                    total_price = total_price + relevant_price_to_sell_to_shop();
                    party.partyinvitems.RemoveAt(activeitemID);
                }
            }
            party.invorstashshown = "stash";
            count = party.partystashitems.Count;
            for (int i = count - 1; i > -1; i--) {

                if (is_this_item_bland(party.partystashitems[i])) {
                    activeitemID = i;
                    total_price = total_price + relevant_price_to_sell_to_shop();
                    party.partystashitems.RemoveAt(activeitemID);
                }
            }
            if (total_price < 1 | party.partygold + total_price < 0) {
                total_price = 1;
            }
            party.partygold = party.partygold + total_price;
            Music_mgr.play_gold_sound();
            party.invorstashshown = string.Empty + save_stash_or_inv;
            initialise_specials_panel();
        }
        else {
            // Reached when SpecialsChoiceSelected is "none" or unknown; nothing is sold, but the
            // gold particles below still play.
            Debug.LogError("with a specialchoiceselect of " + SpecialsChoiceSelected + " the DO IT button should not have been active!");
        }
             

        // Played after any branch, including the error branch above.
        Particles_gold_shopspecial.GetComponent<ParticleSystem>().Play();

    }



    /// <summary>
    /// Resets the specials panel to its unselected layout, mirrors the shop owner's picture, shows
    /// the current party gold and sets input to the specials view; calling it after each execution
    /// is what refreshes the gold text.
    /// </summary>
    void initialise_specials_panel() {
        unselect_all_specials();
        SpecialShopOwnerImage.GetComponent<Image>().sprite = ShopOwnerImage.GetComponent<Image>().sprite;
        SpecialPartygoldText.GetComponent<Text>().text = "PARTY GOLD: " + party.partygold;
        SceneMgr.GetComponent<SceneManagement>().change_key_state("inv specials view");
    }



    /// <summary>
    /// Returns every special to its unselected look, clears the outcome text and hides DO IT; every
    /// selection method calls this first, so at most one choice shows as selected and DO IT is only
    /// visible after a selection has armed it.
    /// </summary>
    void unselect_all_specials() {
        SpecialsChoiceSelected = "none";
        SellStashChoiceBtn.SetActive(true);
        SellStashSelectedImage.SetActive(false);
        SellInvChoiceBtn.SetActive(true);
        SellInvSelectedImage.SetActive(false);
        IdAllChoiceBtn.SetActive(true);
        IdAllSelectedImage.SetActive(false);
        SellCursedChoiceBtn.SetActive(true);
        SellCursedSelectedImage.SetActive(false);
        SellBlandChoiceBtn.SetActive(true);
        SellBlandSelectedImage.SetActive(false);
        SpecialPleaseselectText.SetActive(true);
        SpecialOutcomeText.GetComponent<Text>().text = string.Empty;
        SpecialDoItBtn.SetActive(false);
    }


    /// <summary>
    /// Opens the specials panel; the current key state is copied before the switch to "***
    /// transition" so BackFromSpecialsBtn_clicked can restore it.
    /// </summary>
    public void SpecialsBtn_clicked() {
        pre_specials_state = string.Empty + SceneMgr.GetComponent<SceneManagement>().key_state;
        SceneMgr.GetComponent<SceneManagement>().change_key_state("*** transition");
        clear_all_possible_item_highlights();

        initialise_specials_panel();
        Music_mgr.play_turnpage_sound();
        ShopSpecialsPanel.SetActive(true);
    }



    /// <summary>
    /// Closes the specials panel and restores the key state saved on opening; the inventory page
    /// and item displays are refreshed first because a sell special may have shortened the
    /// inventory or stash lists.
    /// </summary>
    public void BackFromSpecialsBtn_clicked() {
        SceneMgr.GetComponent<SceneManagement>().change_key_state("*** transition");
        ShopSpecialsPanel.SetActive(false);
        clear_all_possible_item_highlights();
        check_invstashstart_is_valid();
        update_invstash_pagedisplay();
        update_invstash_itemdisplay();
        Music_mgr.play_turnpage_sound();
        SceneMgr.GetComponent<SceneManagement>().change_key_state(pre_specials_state);
    }






}
