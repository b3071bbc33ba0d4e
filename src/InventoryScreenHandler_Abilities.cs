/*
 * Fills the inventory screen's ability pages, the weapon page, parts of the shop and enhancer
 * panels, and the loot page. Group and detail methods check their index before they touch the
 * reference lists, log an error and return on a bad one. Most page switches hide every panel first
 * and then turn on only their own. The spell page is built on top of the skill page. The detail
 * views remember the shown id in activespellorskill_ID so that update_playerdisplay can redraw
 * them after a player change. Loot methods move items between lootitems and the party inventory
 * and then redraw both grids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using anon;

public partial class InventoryScreenHandler : ManagersThatResizeStuff {

  public void skillgroup_selected(int group) {
    // Valid groups run from 0 to one less than the number of skill group names; anything outside
    // is logged and nothing changes.
    if (group < 0 || group >= skill_ref.skillgroupnames.Count) {
      Debug.LogError("not a valid skillgroup: " + group);
      return;
    }
    current_skillgroup = group;
    display_skills();
  }

  public void spellgroup_selected(int group) {
    // Same guard as for skill groups, against the number of spell group internal names.
    if (group < 0 || group >= spell_ref.spellgroupinternalnames.Count) {
      Debug.LogError("not a valid spellgroup: " + group);
      return;
    }
    current_spellgroup = group;
    display_spells();
  }

  // SWITCH TO: SPELLS PAGE (the skills page with the spell panels instead)
  public void change_display_to_spell_abilities() {
    // The skill page is set up first and then changed. That call sets its own sub mode, so
    // subdisplaymode_abilities has to be overwritten after it.
    change_display_to_skill_abilities();
    subdisplaymode_abilities = "spells";
    SceneMgr.GetComponent<SceneManagement>().change_key_state("inv spell view");
    SkillsBtn.GetComponent<Image>().color = Color.white;
    SpellsBtn.GetComponent<Image>().color = Color.cyan;
    SkillNarrativePanel.SetActive(false);
    SkillGroupSelectPanel.SetActive(false);
    RaiseSkillInfoPanel.SetActive(false);
    SpellNarrativePanel.SetActive(true);
    SpellGroupSelectPanel.SetActive(true);
    RaiseSpellInfoPanel.SetActive(true);
    // The first spell group is always chosen on entry. With no spell groups at all,
    // spellgroup_selected logs an error and no spells are listed.
    spellgroup_selected(0);
  }

  void clear_skilldetail() {
    // -1 means no detail is shown; update_playerdisplay redraws a detail only when this is above
    // -1.
    activespellorskill_ID = -1;
    SkillNarrativePanel.GetComponent<Text>().text = string.Empty;
    SkillNarrativeImage.SetActive(false);
  }

  void clear_spelldetail() {
    activespellorskill_ID = -1;
    SpellNarrativePanel.GetComponent<Text>().text = string.Empty;
    SpellNarrativeImage.SetActive(false);
  }

  void display_skilldetail(int skillid) {
    // Id 0 is rejected as well as ids past the end, so valid skill ids are 1 to Count-1.
    if (skillid < 1 || skillid >= skill_ref.skills_data.Count) {
      Debug.LogError("not a valid skill id: " + skillid);
      return;
    }
    activespellorskill_ID = skillid;
    // The proficiency figure feeds both the PROFICIENCY line and the LEVEL line, so it is read
    // once.
    int prof = players[pl].what_is_skill_prof(skillid, true);
    SkillNarrativePanel.GetComponent<Text>().text = skill_ref.skills_data[skillid].displayname
      + "\nPROFICIENCY: " + prof
      + "\nLEVEL: " + skill_ref.max_skilllevel_at_prof(skillid, prof);
    SkillNarrativeImage.GetComponent<Image>().sprite = pic_ref.skill_pics[skillid];
    SkillNarrativeImage.SetActive(true);
  }

  void display_spelldetail(int spellid) {
    if (spellid < 1 || spellid >= spell_ref.spells_data.Count) {
      Debug.LogError("not a valid spell id: " + spellid);
      return;
    }
    activespellorskill_ID = spellid;
    // The level is read straight from the player's spell table; 0 means not learned.
    int level = players[pl].plspells[spellid];
    SpellNarrativePanel.GetComponent<Text>().text = spell_ref.spells_data[spellid].displayname
      + "\nLEVEL: " + level
      + "\nMANA: " + spell_ref.manacost_by_level(spellid, Mathf.Max(1, level));
    SpellNarrativeImage.GetComponent<Image>().sprite = pic_ref.give_spell_pic(spellid);
    SpellNarrativeImage.SetActive(true);
  }

  // SWITCH TO: WEAPON PAGE: the weapon in hand and the weapon actions, the chosen one ticked, the ones it cannot do crossed
  public void change_display_to_weapon_abilities() {
    displaymode = "abilities";
    subdisplaymode_abilities = "weapon";
    hide_everything_but_playerselectpanel();
    SceneMgr.GetComponent<SceneManagement>().change_key_state("inv weapon view");
    PersonSelectPanel.SetActive(true);
    InvModeSelectPanel.SetActive(true);
    StatsBtn.GetComponent<Image>().color = Color.white;
    AbilitiesBtn.GetComponent<Image>().color = Color.cyan;
    ShopBtn.GetComponent<Image>().color = Color.white;
    LootBtn.GetComponent<Image>().color = Color.white;
    AbilitiesModeSelectPanel.SetActive(true);
    SkillsBtn.GetComponent<Image>().color = Color.white;
    WeaponBtn.GetComponent<Image>().color = Color.cyan;
    SpellsBtn.GetComponent<Image>().color = Color.white;
    TalentpointPanel.SetActive(true);
    show_playerdetails_in_talentpointheader();

    // Player stats are recalculated before pldam_min, pldam_max and plattackrange are read, so the
    // figures match the current equipment.
    game_data.calculate_playerstats(pl, party_is_gated());
    Playerclass p = players[pl];
    string weaponname = "UNARMED";
    // Equipment slot 3 is the weapon slot: every weapon class, and unarmed, maps to 3 in
    // itemslot_for_itemclass.
    if (p.playerequipmenttracker[3].Equals("filled")) {
      weaponname = p.playerequipment[3].itemname.ToUpper();
    }
    WeaponDetailPanel.SetActive(true);
    WeaponDetailPanel.GetComponent<Text>().text = weaponname + "\nDAMAGE: " + p.pldam_min + " - " + p.pldam_max + "\nRANGE: " + p.plattackrange;

    WeaponActionChoicePanel.SetActive(true);
    // There are eight fixed rows. Rows beyond the number of weapon actions are hidden along with
    // their tick, button and cross, and any actions past the eighth get no row.
    for (int i = 0; i < 8; i++) {
      bool shown = i < waction_ref.weaponactions_data.Count;
      WeaponActionPanels[i].SetActive(shown);
      if (!shown) {
        WeaponActionTickedImages[i].SetActive(false);
        WeaponActionChoiceBtns[i].SetActive(false);
        WeaponActionRedcrossImages[i].SetActive(false);
        continue;
      }
      weaponactionclass waction = waction_ref.weaponactions_data[i];
      // an action that lengthens the attack range needs a ranged weapon
      bool possible = waction.range_plus <= 0 || p.do_I_carry_ranged_weapon();
      bool chosen = waction.actionname.Equals(p.platwillaction_name);
      WeaponActionPanels[i].GetComponent<Text>().text = waction.actionname.ToUpper();
      WeaponActionTickedImages[i].SetActive(chosen);
      // The choice button appears only for an action that is possible and not already chosen; an
      // impossible one gets the red cross instead.
      WeaponActionChoiceBtns[i].SetActive(possible && !chosen);
      WeaponActionRedcrossImages[i].SetActive(!possible);
    }
  }

  string give_spellbook_name(int cl, int book_ID) {
    if (book_ID < 0 || book_ID >= spell_ref.spellgroupinternalnames.Count) {
      Debug.LogError("not a valid spellbook id: " + book_ID);
      return "UNKNOWN SPELLBOOK";
    }
    // The result is the group's internal name in capitals, then " SPELLBOOK", a line break, and
    // the class number given in cl.
    return spell_ref.give_spellgroup_internal_name(book_ID).ToUpper() + " SPELLBOOK\nCLASS " + cl;
  }


  // SHOP AND LOOT

  // the item at activeitemID of the shown inventory or stash
  Itemclass active_invstash_item() {
    // The stash list is the default; the inventory list is used only when invorstashshown is
    // exactly "inv".
    List<Itemclass> items = party.partystashitems;
    if (party.invorstashshown.Equals("inv")) {
      items = party.partyinvitems;
    }
    // activeitemID is an index into the whole list, not into the 16 shown slots. Out of range
    // gives null, and callers then return a price of 0.
    if (activeitemID < 0 || activeitemID >= items.Count) {
      Debug.LogError("not a valid item index: " + activeitemID + " in " + party.invorstashshown);
      return null;
    }
    return items[activeitemID];
  }

  int relevant_price_to_sell_to_shop() {
    Itemclass theitem = active_invstash_item();
    if (theitem == null) return 0;
    // Integer arithmetic rounds down and is then raised to at least 1. Value 37 at buy_percent 40
    // gives 1480/100 = 14. Value 2 at 30 gives 0, which becomes 1.
    return Mathf.Max(1, theitem.value * shop.buy_percent / 100);
  }

  int relevant_price_to_id_at_shop() {
    Itemclass theitem = active_invstash_item();
    if (theitem == null) return 0;
    return relevant_price_to_id_at_shop_with_item(theitem);
  }

  int relevant_price_to_id_at_shop_with_item(Itemclass theitem) {
    // Same rule with id_percent. Unlike the sell price, this takes the item directly, so it can
    // price an item that is not at activeitemID.
    return Mathf.Max(1, theitem.value * shop.id_percent / 100);
  }

  void update_partygold_and_clear_shopitemdisplay() {
    ShopHeaderPanel.GetComponent<Text>().text = "PARTY GOLD: " + party.partygold;
    BuyBtn.SetActive(false);
    SellBtn.SetActive(false);
    CompareShopBtn.SetActive(false);
    IdentifyBtn.SetActive(false);
    ShopSeeClassBtn.SetActive(false);
  }

  /// <summary>
  /// The eight slots show shopitems[0] to shopitems[7] in order; a slot with no item is hidden.
  /// </summary>
  void update_shop_itemdisplay() {
    for (int c = 0; c < 8; c++) {
      shopslot_pics[c].SetActive(shop.shopitems.Count > c);
      if (shop.shopitems.Count > c) {
        shopslot_pics[c].GetComponent<Image>().sprite = pic_ref.give_item_pic(shop.shopitems[c].item_ID);
      }
    }
  }

  void update_partygold_and_clear_dimtraderitemdisplay() {
    DimTraderHeaderPanel.GetComponent<Text>().text = "PARTY GOLD: " + party.partygold;
    ItemButtonPanel.SetActive(false);
  }

  void update_talentpoints_and_clear_dimtakeritemdisplay() {
    DimTakerHeaderPanel.GetComponent<Text>().text = players[pl].playername + "\nTALENT POINTS: " + players[pl].plleveluppoints;
    ItemButtonPanel.SetActive(false);
  }

  // the enhancer works on the equipment of enhancing_activeplayer; the chosen item shows cyan
  void show_equipment_for_enhancing_choice() {
    // show_equipment_of resets every slot to white first, so the cyan marking has to come after
    // it.
    show_equipment_of(enhancing_activeplayer);
    if (enhancing_activeitem > -1) {
      equipmentslot_pics[enhancing_activeitem].GetComponent<Image>().color = Color.cyan;
    }
  }

  void show_enhancing_right_side() {
    EnhancerPanel.SetActive(true);
    // An item counts as chosen only when its slot index is set and that slot is "filled". A chosen
    // slot that has since emptied falls back to the prompt.
    bool chosen = enhancing_activeitem > -1 && players[enhancing_activeplayer].playerequipmenttracker[enhancing_activeitem].Equals("filled");
    EnhanceActionsPanel.SetActive(chosen);
    if (chosen) {
      EnhancerPanel.GetComponent<Text>().text = players[enhancing_activeplayer].playerequipment[enhancing_activeitem].itemname.ToUpper();
    } else {
      EnhancerPanel.GetComponent<Text>().text = "CHOOSE AN ITEM";
    }
  }

  // SWITCH TO: LOOT PAGE
  public void change_display_to_loot() {
    displaymode = "loot";
    // Hiding everything also clears any item highlights, so no highlighted slot colour survives
    // the switch.
    hide_everything_but_playerselectpanel();
    SceneMgr.GetComponent<SceneManagement>().change_key_state("inv loot view");
    PersonSelectPanel.SetActive(true);
    ItemNarrativePanel.SetActive(true);
    clear_item_narrative();
    InvModeSelectPanel.SetActive(true);
    StatsBtn.GetComponent<Image>().color = Color.white;
    AbilitiesBtn.GetComponent<Image>().color = Color.white;
    LootBtn.GetComponent<Image>().color = Color.cyan;
    LootChangePanel.SetActive(true);
    LootContentPanel.SetActive(true);
    LootActionPanel.SetActive(true);
    clear_highlights_loot();
    // TAKE ALL is offered only while there is loot.
    LootTakeAllBtn.SetActive(lootitems.Count > 0);
    update_loot_itemdisplay();
    InventorySelectPanel.SetActive(true);
    InventorySortPanel.SetActive(true);
    InventoryChangePanel.SetActive(true);
    // The page start is clamped before the page label and the grid are drawn, since both read
    // inv_firstshowing and stash_firstshowing.
    check_invstashstart_is_valid();
    update_invstash_pagedisplay();
    InventoryBigContentPanel.SetActive(true);
    update_invstash_itemdisplay();
  }

  // TAKE ALL: the loot goes into the party inventory
  public void LootTakeAllBtn_clicked() {
    // Highlights point at slot indices in the loot and inventory grids; they are restored before
    // those grids change under them.
    clear_all_possible_item_highlights();
    // AddRange copies the references across before Clear runs. lootitems is the list given to
    // hand_over_loot, not a copy, so that same list ends up empty.
    party.partyinvitems.AddRange(lootitems);
    lootitems.Clear();
    update_loot_itemdisplay();
    LootTakeAllBtn.SetActive(false);
    check_invstashstart_is_valid();
    update_invstash_pagedisplay();
    update_invstash_itemdisplay();
  }

  void update_loot_itemdisplay() {
    // The twelve loot slots show lootitems[0] to lootitems[11]; further items are not drawn here.
    for (int c = 0; c < 12; c++) {
      lootslot_pics[c].SetActive(lootitems.Count > c);
      if (lootitems.Count > c) {
        lootslot_pics[c].GetComponent<Image>().sprite = pic_ref.give_item_pic(lootitems[c].item_ID);
      }
    }
  }
}
