/*
 * Holds the inventory screen's scene object fields and its loot state. It also takes shop and loot
 * data from callers and handles equipment destroyed from outside the screen. It checks whether an
 * item is equippable and draws equipment slots. It keeps the inventory/stash page start within
 * range and restores highlighted slot colours. Shop and loot data are stored by reference, so
 * later changes to lootitems act on the caller's list. Stat panels recalculate the player's stats
 * before every read, with the gated flag taken from a quest status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SpriteTile;
using anon;

public partial class InventoryScreenHandler : ManagersThatResizeStuff {

  public GameObject PersonSelectPanel;
  public GameObject StatsModeSelectPanel;
  public GameObject CharDetailsPanel;
  public GameObject AttackDetailsPanel;
  public GameObject ResistDetailsPanel;
  public GameObject LevelUpPanel;
  public GameObject QuickActionsPanel;
  public GameObject StatsBtn;
  public GameObject AbilitiesBtn;
  public GameObject ShopBtn;
  public GameObject LootBtn;
  public GameObject CharBtn;
  public GameObject AttackBtn;
  public GameObject ResistancesBtn;
  public GameObject SkillsBtn;
  public GameObject WeaponBtn;
  public GameObject SpellsBtn;
  public GameObject EquipBtn;
  public GameObject RemoveBtn;
  public GameObject ToStashBtn;
  public GameObject ToInvBtn;
  public GameObject SeeClassBtn;
  public GameObject CompareBtn;
  public GameObject SwapBtn;
  public GameObject EquipAsSecondBtn;
  public GameObject PartyItemsPlusBtn;
  public GameObject PartyItemsEndBtn;
  public GameObject PartyItemsMinusBtn;
  public GameObject RaiseSTRBtn;
  public GameObject RaiseDEXBtn;
  public GameObject RaiseSpellBtn;
  public GameObject RaiseSpellImage;
  public GameObject RaiseSkillImage;
  public GameObject TrainerMinusBtn;
  public GameObject TrainerPlusBtn;
  public GameObject TrainerImage;
  public GameObject SpellNarrativeImage;
  public GameObject SkillNarrativeImage;
  public GameObject BuyBtn;
  public GameObject SellBtn;
  public GameObject CompareShopBtn;
  public GameObject IdentifyBtn;
  public GameObject ShopItemsPlusBtn;
  public GameObject ShopItemsMinusBtn;
  public GameObject ShopOwnerImage;
  public GameObject LevelUpBtn;
  public GameObject FeatText;
  public GameObject Char_classtext;
  public GameObject Char_hptext;
  public GameObject Char_sptext;
  public GameObject Char_goldtext;
  public GameObject Char_strtext;
  public GameObject Char_dextext;
  public GameObject Char_speedtext;
  public GameObject Char_evadetext;
  public GameObject Char_ACslicetext;
  public GameObject Char_ACpiercetext;
  public GameObject Char_ACforcetext;
  public GameObject LevelUpHeaderText;
  public GameObject LevelUpLevelText;
  public GameObject LevelUpClasslevelText;
  public GameObject LevelUpHPText;
  public GameObject LevelUpSPText;
  public GameObject LevelUpTPText;
  public GameObject LevelUpExtraImage;
  public GameObject LevelUpExtraText;
  public GameObject LevelUpHelpText;
  public GameObject LootItemsPlusBtn;
  public GameObject LootItemsMinusBtn;
  public GameObject LootTakeAllBtn;
  public GameObject LootItemsfoundText;
  public GameObject LootGoldfoundText;
  public GameObject LootNoSpellbooksText;
  public GameObject Loot_bookheader;
  public GameObject Loot_booktitle;
  public GameObject Loot_bookpic;
  public GameObject Loot_bookPlusBtn;
  public GameObject Loot_bookMinusBtn;
  public GameObject LoadingPopupHintLabel;
  public GameObject SpecialPleaseselectText;
  public GameObject SpecialOutcomeText;
  public GameObject SpecialPartygoldText;
  public GameObject SpecialShopOwnerImage;
  public GameObject SpecialDoItBtn;
  public GameObject SellStashChoiceBtn;
  public GameObject SellStashSelectedImage;
  public GameObject SellInvChoiceBtn;
  public GameObject SellInvSelectedImage;
  public GameObject IdAllChoiceBtn;
  public GameObject IdAllSelectedImage;
  public GameObject SellCursedChoiceBtn;
  public GameObject SellCursedSelectedImage;
  public GameObject SellBlandChoiceBtn;
  public GameObject SellBlandSelectedImage;
  public GameObject Particles_gold_shopspecial;
  public List<GameObject> SpellBooks;
  public List<GameObject> equipmentslot_pics;
  public List<GameObject> equipmentslot_blankpics;
  public List<GameObject> shopslot_pics;
  public List<GameObject> lootslot_pics;
  public List<GameObject> SpellSkillslot_image;
  public List<GameObject> SpellSkillslot_text;
  public List<GameObject> WeaponActionPanels;
  public List<GameObject> WeaponActionTickedImages;
  public List<GameObject> WeaponActionChoiceBtns;
  public List<GameObject> WeaponActionRedcrossImages;
  public List<GameObject> CompareResultPanels;
  public List<GameObject> CompareLeftPlusses;
  public List<GameObject> CompareRightPlusses;
  public List<GameObject> CompareEquals;

  /// <summary>
  /// The loot on offer; emptied when TAKE ALL moves it into the party inventory.
  /// </summary>
  public List<Itemclass> lootitems = new List<Itemclass>();
  public int lootgoldgain;
  public List<Int2> loot_spellbooks = new List<Int2>(); //x: the book's class, y: its spellbook id
  int spellbookshown_index;
  int activeitemID; //index of the item in the shown inventory or stash
  string SpecialsChoiceSelected = "none";
  string pre_specials_state = string.Empty;
  int current_skillgroup;
  int current_spellgroup;
  List<int> skillsinthisgroupandtheirID = new List<int>();
  List<int> spellsinthisgroupandtheirID = new List<int>();


  /// <summary>
  /// Stores the shop's data as given; prices are later read from its buy_percent and id_percent.
  /// </summary>
  public void hand_over_shop(NPCclass.shopstats shopdata) {
    shop = shopdata;
  }

  /// <summary>
  /// All three are kept as the caller's own objects, not copies.
  /// </summary>
  public void hand_over_loot(List<Itemclass> items, int gold, List<Int2> spellbooks) {
    lootitems = items;
    lootgoldgain = gold;
    loot_spellbooks = spellbooks;
  }

  // An equipped item is destroyed from outside the inventory: the slot empties and the player's values follow.
  public void execute_equipped_item_destruction_from_external(int thepl, int slot, bool update_display) {
    // Slots 0 to 11 match the twelve equipment slot pictures; a bad player or slot is logged and
    // nothing changes.
    if (thepl < 0 || thepl >= players.Count || slot < 0 || slot > 11) {
      Debug.LogError("not a valid equipment slot to destroy: player " + thepl + ", slot " + slot);
      return;
    }
    // The item and its tracker entry are cleared together, because every display checks the
    // tracker for "filled" before it reads the item.
    players[thepl].playerequipment[slot] = null;
    players[thepl].playerequipmenttracker[slot] = "empty";
    // Stats are recalculated and quick actions are checked after the slot empties, so both see the
    // item gone.
    game_data.calculate_playerstats(thepl, party_is_gated());
    party.check_all_quickactions__for_updates(thepl);
    if (update_display) {
      update_playerdisplay(false);
    }
  }

  /// <summary>
  /// Quest 60 counts as passed when its status is "fulfilled" or "rewarded"; the result feeds every
  /// calculate_playerstats call on this screen.
  /// </summary>
  bool party_is_gated() {
    return party.what_is_queststatus(60).Equals("fulfilled") || party.what_is_queststatus(60).Equals("rewarded");
  }


  List<string> any_reason_this_item_is_not_equippable(Itemclass theitem) {
    // An empty list means the current player can equip the item. Each failed rule adds one line of
    // text.
    List<string> reasons = new List<string>();
    baseitemclass baseitem = item_ref.items_data[theitem.item_ID];
    if (players[pl].plrealSTR < baseitem.req_STR) {
      reasons.Add("NEEDS STRENGTH " + baseitem.req_STR);
    }
    if (players[pl].plrealDEX < baseitem.req_DEX) {
      reasons.Add("NEEDS DEXTERITY " + baseitem.req_DEX);
    }
    string classname = name_ref.give_classname(players[pl].plclass);
    // An insignia must be named after the player's class in lower case plus " insignia". With the
    // class "Geomancer", only "geomancer insignia" passes.
    if (theitem.item_class.Equals("insignia") && !theitem.itemname.Equals(classname.ToLower() + " insignia")) {
      reasons.Add("NOT FOR A " + classname.ToUpper());
    }
    return reasons;
  }

  void show_playerequipment() {
    show_equipment_of(pl);
  }

  void show_equipment_of(int thepl) {
    // Each of the 12 slots shows either the item picture or the blank picture. The colour is reset
    // to white every time, which wipes any earlier highlight tint.
    for (int i = 0; i < 12; i++) {
      bool filled = players[thepl].playerequipmenttracker[i].Equals("filled");
      equipmentslot_pics[i].SetActive(filled);
      equipmentslot_blankpics[i].SetActive(!filled);
      equipmentslot_pics[i].GetComponent<Image>().color = Color.white;
      if (filled) {
        equipmentslot_pics[i].GetComponent<Image>().sprite = pic_ref.give_item_pic(players[thepl].playerequipment[i].item_ID);
      }
    }
  }

  void clear_item_narrative() {
    ItemNarrativePanel.GetComponent<Text>().text = string.Empty;
  }

  // a page of the inventory or stash starts at item 1, 17, 33, ...
  void check_invstashstart_is_valid() {
    inv_firstshowing = valid_firstshowing(inv_firstshowing, party.partyinvitems.Count);
    stash_firstshowing = valid_firstshowing(stash_firstshowing, party.partystashitems.Count);
  }

  int valid_firstshowing(int first, int count) {
    // The start of the last page is found by rounding down to a multiple of 16. With 40 items,
    // (40-1)/16 = 2, so 2*16+1 = 33. With 0 items it is 1.
    int lastpage_first = 1 + (Mathf.Max(1, count) - 1) / 16 * 16;
    // The start is clamped between 1 and the last page's start. It is not snapped to a page
    // boundary, so a start of 49 with 40 items becomes 33.
    return Mathf.Max(1, Mathf.Min(first, lastpage_first));
  }

  void update_invstash_pagedisplay() {
    int first = stash_firstshowing;
    int count = party.partystashitems.Count;
    string title = "STASH";
    if (party.invorstashshown.Equals("inv")) {
      first = inv_firstshowing;
      count = party.partyinvitems.Count;
      title = "INVENTORY";
    }
    // Back is shown after page one. Forward and end are shown only when items exist past the 16
    // shown, i.e. count > first+15.
    PartyItemsMinusBtn.SetActive(first > 1);
    PartyItemsPlusBtn.SetActive(count > first + 15);
    PartyItemsEndBtn.SetActive(count > first + 15);
    // Page numbers count from 1. With first 17 and 40 items: 1+16/16 = 2 and 1+39/16 = 3, giving
    // "PAGE 2/3". An empty list still shows 1/1.
    InventoryChangePanel.GetComponent<Text>().text = title + " PAGE " + (1 + (first - 1) / 16) + "/" + (1 + (Mathf.Max(1, count) - 1) / 16);
  }

  void clear_all_possible_item_highlights() {
    // For each tracked highlight, its mode picks both the matching clear routine and the picture
    // list whose slot gets its earlier colour back. Dim trader slots are shop slot pictures and
    // dim taker slots are inventory frames.
    for (int i = 0; i < highlights_active.Count; i++) {
      highlight_trackerclass h = highlights_active[i];
      List<GameObject> pics;
      if (h.mode.Equals("invstash")) {
        pics = invstash_frame_pics;
        clear_highlights_invstashitems();
      } else if (h.mode.Equals("equipment")) {
        pics = equipmentslot_pics;
        clear_highlights_equipment();
      } else if (h.mode.Equals("shop")) {
        pics = shopslot_pics;
        clear_highlights_shop();
      } else if (h.mode.Equals("loot")) {
        pics = lootslot_pics;
        clear_highlights_loot();
      } else if (h.mode.Equals("dimtrader")) {
        pics = shopslot_pics;
        clear_highlights_dimtrader();
      } else if (h.mode.Equals("dimtaker")) {
        pics = invstash_frame_pics;
        clear_highlights_dimtaker();
      } else {
        Debug.LogError("unsupported item highlight mode: " + h.mode);
        // An unknown mode is logged and skipped, but the whole list is still emptied below.
        continue;
      }
      pics[h.slot].GetComponent<Image>().color = h.previouscolor;
    }
    highlights_active.Clear();
  }


  void show_pl_attackstats() {
    // Recalculated first so the shown accuracy, damage and resistances reflect current equipment
    // and the gated state.
    game_data.calculate_playerstats(pl, party_is_gated());
    Playerclass p = players[pl];
    AttackDetailsPanel.GetComponent<Text>().text =
      "ACCURACY: " + p.plrealtohit
      + "\nDAMAGE: " + p.pldam_min + " - " + p.pldam_max
      + "\nRANGE: " + p.plattackrange
      + "\nCRITICAL HITS: " + p.plrealcrit + "%"
      + "\nDAM VS UNDEAD: +" + p.plrealundead_boost + "%"
      + "\nWEAPON ACTION: " + p.platwillaction_name.ToUpper();
  }

  void show_pl_resiststats() {
    game_data.calculate_playerstats(pl, party_is_gated());
    Playerclass p = players[pl];
    ResistDetailsPanel.GetComponent<Text>().text =
      "FIRE: " + p.plrealresfire + "%"
      + "\nCOLD: " + p.plrealrescold + "%"
      + "\nLIGHTNING: " + p.plrealreselec + "%"
      + "\nPOISON: " + p.plrealrespoison + "%"
      + "\nMAGIC: " + p.plrealresmagic + "%"
      + "\nDRAIN: " + p.plrealresdrain + "%"
      + "\nPARALYSIS: " + p.plrealresparal + "%"
      + "\nCRITICAL HITS: " + p.plrealrescrit + "%";
  }

  void show_playerdetails_in_talentpointheader() {
    // The header shows the name, the class name in parentheses, and the unspent level-up points.
    TalentpointPanel.GetComponent<Text>().text = players[pl].playername + " ( " + name_ref.give_classname(players[pl].plclass) + " )\nTALENT POINTS: " + players[pl].plleveluppoints;
  }
}
