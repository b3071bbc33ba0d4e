/*
 * Sets up the inventory screen, switches its views, and reacts to a timer. initiate_my_stuff has
 * to run before anything else: it fetches the data and reference components and builds the item
 * slot, help text, enhancement text and spell group tables. The highlight list is created there
 * too. change_player_and_initiate_stats_view is the entry from a scene. It picks shop, loot or
 * plain mode, shows the character stats, and for loot goes on to the loot page and optional intro.
 * update_playerdisplay redraws whatever displaymode and its sub mode name. Update watches the
 * timer that sends the player back out of the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SpriteTile;

public partial class InventoryScreenHandler : ManagersThatResizeStuff {

  /// <summary>
  /// These three lists get the scaled button sprites in choose_button_sizes; the LARGE list gets
  /// the big sprite with true.
  /// </summary>
  public List<GameObject> to_be_sized_medium_buttons;
  public List<GameObject> to_be_sized_big_buttons;
  public List<GameObject> to_be_sized_big_buttons_LARGE;

  public bool am_I_in_fight;

  /// <summary>
  /// Armed by code that sets a trigger time; Update acts once Time.time passes
  /// waiting_timertrigger, and clear_popup disarms it.
  /// </summary>
  public bool waiting_on_timer;
  public float waiting_timertrigger;
  public string waiting_for_what;
  public GameObject LoadingPopupPanel;

  public string displaymode; /* "stats", "abilities", "shop", "loot" */
  public string subdisplaymode_stats; /* 'char', 'attack', 'resist' */
  public string subdisplaymode_abilities; /* 'spells', 'skill', 'weapon' */

  /// <summary>
  /// Set to "shop", "loot" or "none" on entry; "dim_trader" and "dim_taker" are also tested when
  /// the player changes.
  /// </summary>
  public string shop_or_loot_mode; /* indicates which mode the invstash is in when opened from a scene */
  /// <summary>
  /// 1-based number of the first item shown on the current inventory page; kept in range by
  /// valid_firstshowing.
  /// </summary>
  private int inv_firstshowing;
  private int stash_firstshowing;
  /// <summary>
  /// Index into players of the player the screen shows.
  /// </summary>
  private int pl;
  NPCclass.shopstats shop;
  List<string> leveluphelptexts;
  /// <summary>
  /// Maps an item class to its equipment slot index, 0 to 11.
  /// </summary>
  [HideInInspector] public Dictionary<string,int> itemslot_for_itemclass;
  public GameObject DM;
  public GameObject SceneMgr;
  [HideInInspector] Gamedata game_data;
  [HideInInspector] PopupManager Popup_Mgr;
  [HideInInspector] ItemReferencer item_ref;
  [HideInInspector] public ItemCreator item_creator;
  [HideInInspector] public InsigniaCreator insignia_creator;
  [HideInInspector] ImageReferencer pic_ref;
  [HideInInspector] NameReferencer name_ref;
  [HideInInspector] MapData map_ref;
  [HideInInspector] NPCReferencer NPC_ref;
  [HideInInspector] SkillReferencer skill_ref;
  [HideInInspector] SpellReferencer spell_ref;
  [HideInInspector] WeaponactionsReferencer waction_ref;
  [HideInInspector] MusicMgr Music_mgr;
  [HideInInspector] WikiManager Wiki_mgr;
  [HideInInspector] Partyclass party;
  [HideInInspector] List<Playerclass> players;
  /// <summary>
  /// Id of the skill or spell whose detail is shown, or -1 for none.
  /// </summary>
  int activespellorskill_ID;
  public List<GameObject> playerpics;
  public List<GameObject> playeroverlaypics;
  public GameObject InventorySelectPanel;
  public GameObject InventorySortPanel;
  public GameObject InventoryChangePanel;
  public GameObject InventoryBigContentPanel;
  public List<GameObject> invstash_slot_pics;
  public List<GameObject> invstash_frame_pics;
  public GameObject TalentpointPanel;
  public GameObject BookStorePanel;
  /// <summary>
  /// One list per spell group, holding the spell ids of that group in ascending order.
  /// </summary>
  List<List<int>> spellids_by_group_and_order;
  
  int enhancing_activeplayer;
  /// <summary>
  /// Equipment slot chosen for enhancing, or -1 when none is chosen.
  /// </summary>
  int enhancing_activeitem;
  
  
  public GameObject DimTraderHeaderPanel;
  public GameObject DimTakerHeaderPanel;
  public GameObject EnhancerPanel;
  public GameObject EnhanceActionsPanel;
  public GameObject RaiseSpellInfoPanel;
  public GameObject RaiseSkillInfoPanel;
  public GameObject WeaponDetailPanel;
  public GameObject EquipmentPanel;
  public GameObject ItemNarrativePanel;
  bool fontsizes_set;
  public GameObject ItemButtonPanel;
  public GameObject SpellNarrativePanel;
  public GameObject SkillNarrativePanel;
  public GameObject InvModeSelectPanel;
  public GameObject AbilitiesModeSelectPanel;
  public GameObject ShopHeaderPanel;
  public GameObject ShopSeeClassBtn;
  public GameObject ShopContentPanel;
  public GameObject ShopSortPanel;
  public GameObject ShopChangePanel;
  public GameObject InvStatsModePanel;
  public GameObject LootChangePanel;
  public GameObject LootContentPanel;
  public GameObject LootActionPanel;
  public GameObject LootToInvBtn;
  public GameObject LootToStashBtn;
  public GameObject CompareLootBtn;
  public GameObject LootSeeClassBtn;
  public GameObject LootItemPossibleText;
  public GameObject SpellGroupSelectPanel;
  public GameObject SkillGroupSelectPanel;
  public GameObject SpellsSkillsPanel;
  public GameObject WeaponActionChoicePanel;
  public GameObject ComparisonPanel;
  public GameObject LootIntroPanel;
  public GameObject ShopSpecialsPanel;
  public GameObject LootWarningPanel;

  /// <summary>
  /// Each entry records a highlighted slot and its colour before the highlight, so that
  /// clear_all_possible_item_highlights can put it back.
  /// </summary>
  List<highlight_trackerclass> highlights_active;
  Dictionary<string,string> enhancement_itemclasses_text;

  /// <summary>
  /// One highlighted item slot: the grid it belongs to (mode), its slot index, and the colour to
  /// restore.
  /// </summary>
  private class highlight_trackerclass {
    public string mode;
    public int slot;
    public Color previouscolor;
    public highlight_trackerclass(string themode, int theslot, Color thecolor) {
      mode = themode;
      slot = theslot;
      previouscolor = thecolor;
    }
  }
  
  void clear_highlights_invstashitems() {
    // In shop mode, clearing an inventory highlight also resets the gold header and hides the shop
    // item buttons.
    if (shop_or_loot_mode.Equals("shop")) { /*shop */
      update_partygold_and_clear_shopitemdisplay();
    }
    clear_item_narrative();
    ItemButtonPanel.SetActive(false);
  }
  
  void clear_highlights_equipment() {
    if (shop_or_loot_mode.Equals("shop")) { /*shop */
      update_partygold_and_clear_shopitemdisplay();
    }
    clear_item_narrative();
    ItemButtonPanel.SetActive(false);
  }
  
  /// <summary>
  /// Each loot button is hidden and its key is disabled in SceneManagement at the same time, so
  /// keys cannot trigger hidden buttons.
  /// </summary>
  void clear_highlights_loot() {
    clear_item_narrative();
    LootToInvBtn.SetActive(false);
    ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).change_key_active("loot to inv",false);
    LootToStashBtn.SetActive(false);
    ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).change_key_active("loot to stash",false);
    CompareLootBtn.SetActive(false);
    ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).change_key_active("compare loot",false);
    LootSeeClassBtn.SetActive(false);
    ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).change_key_active("w/class info",false);
    LootItemPossibleText.SetActive(false);
  }
  
  void clear_highlights_dimtaker() {
    update_talentpoints_and_clear_dimtakeritemdisplay();
    clear_item_narrative();
    ItemButtonPanel.SetActive(false);
  }
  
  void clear_highlights_dimtrader() {
    update_partygold_and_clear_dimtraderitemdisplay();
    clear_item_narrative();
    ItemButtonPanel.SetActive(false);
  }
  
  void clear_highlights_shop() {
    if (shop_or_loot_mode.Equals("shop")) { /*shop */
      update_partygold_and_clear_shopitemdisplay();
    }
    clear_item_narrative();
    ItemButtonPanel.SetActive(false);
  }
  
  void update_invstash_itemdisplay() {
    clear_highlights_invstashitems();
    // Slot c shows item c+first-1, because first is 1-based. With inv_firstshowing 17, slot 0
    // shows index 16.
    for (int c=0;c<16;c++) { /*go over the 16 active slot images, to see if these are used or not*/
      if (party.invorstashshown.Equals("inv")) {
        if (party.partyinvitems.Count > (c+inv_firstshowing-1)) {
          (invstash_slot_pics[c]).SetActive(true);
          ((Image)invstash_slot_pics[c].GetComponent(typeof(Image))).sprite = pic_ref.give_item_pic(party.partyinvitems[(c+inv_firstshowing)-1].item_ID);
          // A red frame marks an item the current player cannot equip; any reason at all is
          // enough.
          List<string> reasons = any_reason_this_item_is_not_equippable(party.partyinvitems[(c+inv_firstshowing)-1]);
          if (reasons.Count>0) {
            ((Image)invstash_frame_pics[c].GetComponent(typeof(Image))).color = Color.red;
          } else {
            ((Image)invstash_frame_pics[c].GetComponent(typeof(Image))).color = Color.white;
          }
        } else { /*that slot has no storage used, so deactivate the picture overlay*/
          (invstash_slot_pics[c]).SetActive(false);
          ((Image)invstash_frame_pics[c].GetComponent(typeof(Image))).color = Color.white;
        }
      } else {
        if (party.partystashitems.Count > (c+stash_firstshowing-1)) {
          (invstash_slot_pics[c]).SetActive(true);
          ((Image)invstash_slot_pics[c].GetComponent(typeof(Image))).sprite = pic_ref.give_item_pic(party.partystashitems[(c+stash_firstshowing)-1].item_ID);
          List<string> reasons = any_reason_this_item_is_not_equippable(party.partystashitems[(c+stash_firstshowing)-1]);
          if (reasons.Count>0) {
            ((Image)invstash_frame_pics[c].GetComponent(typeof(Image))).color = Color.red;
          } else {
            ((Image)invstash_frame_pics[c].GetComponent(typeof(Image))).color = Color.white;
          }
        } else { /*that slot has no storage used, so deactivate the picture overlay*/
          (invstash_slot_pics[c]).SetActive(false);
          ((Image)invstash_frame_pics[c].GetComponent(typeof(Image))).color = Color.white;
        }
      }
    }
  }
  
  void clear_popup() {
    // Hides the loading popup and disarms the timer, so Update will not later fire a pending
    // return.
    LoadingPopupPanel.SetActive(false);
    waiting_on_timer = false;
    waiting_timertrigger = 0;
    waiting_for_what = string.Empty;
  }
  
  public void change_player_and_initiate_stats_view(int newpl, bool shop_here, bool loot_here, bool without_lootintro, bool was_I_in_fight) {
    ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).set_safety_key_state();
    am_I_in_fight = was_I_in_fight;//i need to know afterwards that during the last instance of using the inv, a fight was happening - when i'm leaving the inv and going back into a fight
    clear_popup();
    // Shop takes priority over loot if both flags are set.
    if (shop_here) {
      shop_or_loot_mode = "shop";
    } else if (loot_here) {
      shop_or_loot_mode = "loot";
    } else {
      shop_or_loot_mode = "none";
    }
    // Every entry starts on the character stats view, even when the loot page replaces it a few
    // lines later.
    displaymode = "stats";
    subdisplaymode_stats = "char";
    // The page-turn sound plays unless this is a loot entry.
    change_player_and_update_display(newpl,!loot_here);
    if (loot_here) {
      change_display_to_loot();
      // Without the skip flag, the loot intro overlay is shown on top of the loot page and gets
      // its own key state.
      if (!without_lootintro) {
        ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).set_safety_key_state();
        display_lootoverlay();
        ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).slow_change_key_state("inv loot overlay view");
      } else {
        ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).slow_change_key_state("inv loot view");
      }
    } else {
      ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).slow_change_key_state("inv char view");
    }
  }
  
  public void playerclick_inv(int newpl) {
    // A click always plays the page-turn sound.
    change_player_and_update_display(newpl,true);
  }
  
  void change_player_and_update_display(int newpl, bool playturnpage) {
    // Highlights are restored before pl changes, because they refer to slots drawn for the
    // previous player.
    clear_all_possible_item_highlights();
    select_player(newpl,playturnpage);
    // In enhancer mode, changing player drops the chosen item (-1) and redraws both sides. The dim
    // modes refresh only their header. All other modes redraw the full display and the equipment.
    if (displaymode.Equals("enhancer")) {
      enhancing_activeplayer = newpl;
      enhancing_activeitem = -1;
      show_equipment_for_enhancing_choice();
      show_enhancing_right_side();
    } else if (shop_or_loot_mode.Equals("dim_trader")) {
      update_partygold_and_clear_dimtraderitemdisplay();
    } else if (shop_or_loot_mode.Equals("dim_taker")) {
      update_talentpoints_and_clear_dimtakeritemdisplay();
    } else {
      update_playerdisplay(false);
      show_playerequipment();
    }
  }
  
  public void update_playerdisplay(bool playturnpage) {
    // Only the view named by displaymode and its sub mode is redrawn; a sub mode value not listed
    // does nothing.
    if (displaymode.Equals("stats")) {
      update_invstash_itemdisplay();
      if (subdisplaymode_stats.Equals("char")) {
        change_display_to_charstats(playturnpage);
      } else if (subdisplaymode_stats.Equals("attack")) {
        change_display_to_attackstats(playturnpage);
      } else if (subdisplaymode_stats.Equals("resist")) {
        change_display_to_resiststats(playturnpage);
      }
    } else if (displaymode.Equals("abilities")) {
      show_playerdetails_in_talentpointheader();
      if (subdisplaymode_abilities.Equals("skills")) {
        // Skill and spell details are redrawn only when one was chosen (id above -1). The weapon
        // page is rebuilt in full.
        if (activespellorskill_ID > -1) {
          display_skilldetail(activespellorskill_ID);
        }
      } else if (subdisplaymode_abilities.Equals("weapon")) {
        change_display_to_weapon_abilities();
      } else if (subdisplaymode_abilities.Equals("spells")) {
        if (activespellorskill_ID > -1) {
          display_spelldetail(activespellorskill_ID);
        }
      }
    } else if (displaymode.Equals("shop")) {
      update_shop_itemdisplay();
      update_invstash_itemdisplay();
    } else if (displaymode.Equals("loot")) {
      update_loot_itemdisplay();
      update_invstash_itemdisplay();
    }
  }
  
  void item_deselected() {
    ItemButtonPanel.SetActive(false);
  }
  
  public void select_player(int newpl, bool playturnpage) {
    if (playturnpage) {
      Music_mgr.play_turnpage_sound();
    }
    pl = newpl;
    // Always walks six players. Overlay priority is selected, then dead (hp below 1), then pending
    // level-ups (not in enhancer mode), then empty.
    for (int p=0;p<6;p++) {
      playerpics[p].GetComponent<Image>().sprite = pic_ref.give_playerclass_pic(players[p].plclass,players[p].plpic_index);
      if (pl==p) {
        playeroverlaypics[p].GetComponent<Image>().sprite = pic_ref.give_GREENHIGHLIGHT_overlaypic();
      }
      else if (players[p].plhp < 1) {
        playeroverlaypics[p].GetComponent<Image>().sprite = pic_ref.give_DEATH_overlaypic();
      }
      else if ((players[p].pllevelups>0) & !(displaymode.Equals("enhancer"))) {
        playeroverlaypics[p].GetComponent<Image>().sprite = pic_ref.give_LEVELUP_overlaypic();
      }
      else {
        playeroverlaypics[p].GetComponent<Image>().sprite = pic_ref.give_EMPTY_overlaypic();
      }
    }
  }

  void hide_everything_but_playerselectpanel() {
    // Highlights are restored first, while their slot pictures are still active.
    clear_all_possible_item_highlights();
    InventorySelectPanel.SetActive(false);
    InventorySortPanel.SetActive(false);
    InventoryChangePanel.SetActive(false);
    InventoryBigContentPanel.SetActive(false);
    EquipmentPanel.SetActive(false);
    ItemNarrativePanel.SetActive(false);
    ItemButtonPanel.SetActive(false);
    SpellNarrativePanel.SetActive(false);
    SkillNarrativePanel.SetActive(false);
    InvModeSelectPanel.SetActive(false);
    AbilitiesModeSelectPanel.SetActive(false);
    ShopHeaderPanel.SetActive(false);
    ShopContentPanel.SetActive(false);
    ShopSortPanel.SetActive(false);
    ShopChangePanel.SetActive(false);
    InvStatsModePanel.SetActive(false);
    LootChangePanel.SetActive(false);
    LootContentPanel.SetActive(false);
    LootActionPanel.SetActive(false);
    SpellGroupSelectPanel.SetActive(false);
    SkillGroupSelectPanel.SetActive(false);
    SpellsSkillsPanel.SetActive(false);
    WeaponActionChoicePanel.SetActive(false);
  
    ShopSeeClassBtn.SetActive(false);
    LootSeeClassBtn.SetActive(false);
    ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).change_key_active("w/class info",false);
    EnhanceActionsPanel.SetActive(false);
    DimTraderHeaderPanel.SetActive(false);
    DimTakerHeaderPanel.SetActive(false);
    BookStorePanel.SetActive(false);
    EnhancerPanel.SetActive(false);
    TalentpointPanel.SetActive(false);
    WeaponDetailPanel.SetActive(false);
    RaiseSpellInfoPanel.SetActive(false);
    RaiseSkillInfoPanel.SetActive(false);
    ComparisonPanel.SetActive(false);
    ShopSpecialsPanel.SetActive(false);
    LootIntroPanel.SetActive(false);
    LootWarningPanel.SetActive(false);
  }

  // Use this for initialization
  void Start () {
    // Defaults before initiate_my_stuff or a scene entry sets the real state: stats view, no shop
    // or loot, first player, both lists starting at item 1.
    displaymode = "stats";
    shop_or_loot_mode = "none";
    pl = 0;
    inv_firstshowing = 1;
    stash_firstshowing = 1;
  }
  
  void initiate_leveluphelptexts() {
    // Twenty-two texts, kept in list order.
    leveluphelptexts = new List<string>();
    leveluphelptexts.Add("AS A FIGHTER, A GOOD TP INVESTMENT IS TO RAISE STRENGTH NOW, OR FIND A TRAINER TO IMPROVE THE SKILLS: DETERMINATION, SHOULDER BASH, HARDEN UP OR HIS CHOSEN WEAPON'S SKILL.");
    leveluphelptexts.Add("AS A BARBARIAN, A GOOD TP INVESTMENT IS TO RAISE STRENGTH NOW, OR FIND A TRAINER TO IMPROVE THE SKILLS: RAGE, SHOULDER BASH, REPULSION OR HIS CHOSEN WEAPON'S SKILL.");
    leveluphelptexts.Add("AS A RANGER, A GOOD TP INVESTMENT IS TO RAISE STR AND DEX NOW, OR FIND A TRAINER TO IMPROVE THE SKILLS: DETERMINATION, HARDEN UP, OR THE RANGED WEAPON SKILL.");
    leveluphelptexts.Add("AS AN ARCHER, A GOOD TP INVESTMENT IS TO RAISE STR AND DEX TO ALLOW FOR A MORE ADVANCED BOW, OR FIND A TRAINER TO IMPROVE THE SKILLS: DETERMINATION, AND RANGED WEAPON.");
    leveluphelptexts.Add("AS A ROGUE, A GOOD TP INVESTMENT IS TO RAISE DEX NOW, OR FIND A TRAINER TO IMPROVE THE SKILLS: LOCK PICKING, PERCEPTION, NO ESCAPE, SHADOW SHIFT, OR NIMBLE.");
    leveluphelptexts.Add("AS A MONK, A GOOD TP INVESTMENT COULD INVOLVE IMPROVING HIS HEAL SPELL OR HEALING HANDS SKILL, OR DEVELOP HIS FIGHTING POWER WITH A TRAINER FOR UNARMED COMBAT, OR THE DETERMINATION SKILL.");
    leveluphelptexts.Add("AS A CLERIC, A GOOD TP INVESTMENT IS THE HEAL, RESIST EVIL AND RESURRECT SPELLS (ONCE YOU KNOW IT), OR LATER FIND A TRAINER TO TEACH YOU THE EXORCISE AND HOLY CHANT SKILL, AND RELATED SPELLS.");
    leveluphelptexts.Add("AS A MAGE, YOU WANT TO INVEST IN THE MAGIC LORE SKILL, AND ATTACK AS WELL AS SUPPORT SPELLS.  YOU WILL SEEK TO FIND THE RIGHT BOOKS OR NPCs TO TEACH YOU NEW ONES.");
    leveluphelptexts.Add("AS A DRUID, YOU WANT TO INVEST IN ATTACK AS WELL AS SUPPORT SPELLS, LIKE LIGHTNING STRIKE, HOTSPOT OR POISON DART, AND VARIOUS RESISTANCE BOOSTS.");
    leveluphelptexts.Add("AS A WARRIOR, YOU USE TP TO BOOST YOUR WEAPON SKILL, AND SPECIALISE IN SKILLS LIKE TANK STANCE, SHIELD BASH, RAGE OR REPULSION.");
    leveluphelptexts.Add("AS A KNIGHT, YOU USE TP TO RAISE STRENGTH TO ALLOW USE OF EXOTIC ARMOR, AND SPECIALISE IN WEAPON AND OTHER SKILLS LIKE TANK STANCE OR SHIELD BASH.");
    leveluphelptexts.Add("AS A SAMURAI, YOU MAY WANT TO BOOST YOUR 2H WEAPON  AND DETERMINATION SKILL, OR START A SPECIALISATION IN SKILLS LIKE NIMBLE AND NO ESCAPE.");
    leveluphelptexts.Add("AS A BERSERKER, YOU USE TP TO BOOST YOUR WEAPON SKILL, STRENGTH AND SKILLS LIKE RAGE, REPULSION, SHOULDER BASH, ENDURE ELEMENTS AND BERSERKER'S WILL.");
    leveluphelptexts.Add("AS A MARKSMAN, YOU CONTINUE THE PATH TO SUPREME STR AND DEX TO ALLOW FOR USE OF THE MOST EXOTIC BOWS, AND UNLOCK THEIR ATTACK STYLES WITH A MAXIUM RANGED SKILL. EXTRA TP ARE GOOD FOR DETERMINATION SKILL.");
    leveluphelptexts.Add("AS AN ASSASSIN, YOU FURTHER ADVANCE THE ROGUE AND WEAPON SKILLS, AND SUPPLEMENT THEM WITH THE POISON BOOST SKILL, OR EVEN SPECIALISE TO LEARN THE POISON DART SPELL.");
    leveluphelptexts.Add("AS A PRIEST, YOU ADVANCE YOUR CLERIC SKILLS AND SPELLS BUT ALSO INVEST TO BECOME AN EXPERT IN THE DIVINE FAVOUR SKILL, OR RESURRECT SPELL.");
    leveluphelptexts.Add("AS AN EXORCIST, YOU FOCUS ON HOLY SMITE AND HOLY PLASMA SPELLS, AND OF COURSE THE ONE AND ONLY EXORCISE SKILL. HOLY CHANT SKILL IS ALSO A USEFUL INVESTMENT.");
    leveluphelptexts.Add("AS A GEOMANCER, YOU SPEND TP TO LEARN AS MANY SPELLS AS YOU CAN FIND, AND LEARN THE DARK CHANNELING SKILL TO BECOME MORE POTENT.");
    leveluphelptexts.Add("AS A WIZARD, YOU WANT TO PERFECT THE MAGIC LORE SKILL AND MASTER EVEN THE MORE COSTLY SPELLS  LIKE MAGIC RUPTURE, BALL OF LIGHTNING, HASTE OR METEOR.");
    leveluphelptexts.Add("AS A WARLOCK, YOU SUPPLEMENT MIGHTY SPELLS AND THE MAGIC LORE SKILL WITH SOME CHOSEN FIGHTING ABILITIES AND SKILLS.");
    leveluphelptexts.Add("AS AN AVATAR, YOU HAVE ACCESS TO A WIDE ARRAY OF SKILLS AND SOME BASIC LEVEL SPELLS ARE ALSO A CHOICE TO CONSIDER.");
    leveluphelptexts.Add("AS AN ARCHMAGE, YOU SPEND YOUR TP WISELY ON BECOMING A TRUE MASTER OF YOUR CHOICE OF SPELLS.");
  }
  
  void initiate_itemslots() {
    itemslot_for_itemclass = new Dictionary<string, int>();
    // Every weapon class and unarmed share slot 3, which the weapon page reads as the weapon in
    // hand. Shield and offhand share slot 5. No class maps to slot 11.
    itemslot_for_itemclass["1h blade"] = 3;
    itemslot_for_itemclass["2h blade"] = 3;
    itemslot_for_itemclass["1h blunt"] = 3;
    itemslot_for_itemclass["2h blunt"] = 3;
    itemslot_for_itemclass["2h axe"] = 3;
    itemslot_for_itemclass["ranged"] = 3;
    itemslot_for_itemclass["staff"] = 3;
    
    itemslot_for_itemclass["shield"] = 5;
    itemslot_for_itemclass["armor"] = 4;
    itemslot_for_itemclass["cape"] = 2;
    itemslot_for_itemclass["helm"] = 1;
    itemslot_for_itemclass["gloves"] = 8;
    itemslot_for_itemclass["belt"] = 7;
    itemslot_for_itemclass["boots"] = 10;
    itemslot_for_itemclass["amulet"] = 0;
    itemslot_for_itemclass["ring"] = 9;
    
    itemslot_for_itemclass["insignia"] = 6;
    itemslot_for_itemclass["offhand"] = 5;
    itemslot_for_itemclass["unarmed"] = 3;
  }
  
  void choose_button_sizes() {
    // The medium and big button sprites come from the image referencer; big buttons pass false and
    // the LARGE list passes true.
    for (int u = 0; u < to_be_sized_medium_buttons.Count; u++) {
      to_be_sized_medium_buttons[u].GetComponent<Image>().sprite = pic_ref.sized_medium_button();
    }
    for (int u = 0; u < to_be_sized_big_buttons.Count; u++) {
      to_be_sized_big_buttons[u].GetComponent<Image>().sprite = pic_ref.sized_big_button(false);
    }
    for (int u = 0; u < to_be_sized_big_buttons_LARGE.Count; u++) {
      to_be_sized_big_buttons_LARGE[u].GetComponent<Image>().sprite = pic_ref.sized_big_button(true);
    }
  }
  
  
  void initiate_spellids_array() {
    spellids_by_group_and_order = new List<List<int>>();
    int groupcount = spell_ref.spellgroupinternalnames.Count;
    int spellcount = spell_ref.spells_data.Count;
    string groupname;
    // For each group p, every spell id from 1 up whose spellgroup equals the group's internal name
    // is appended. Id 0 is never listed, and a spell that matches no group ends up in no list.
    for (int p=0;p<groupcount;p++) {
      groupname = spell_ref.give_spellgroup_internal_name(p);
      spellids_by_group_and_order.Add(new List<int>());
      for (int i=1;i<spellcount;i++) {
        if (spell_ref.spells_data[i].spellgroup.Equals(groupname)) {
          spellids_by_group_and_order[spellids_by_group_and_order.Count-1].Add(i);
        }
      }
    }
  }
  
  public void initiate_my_stuff() {
    pl = 0;
    
    // All referencers must be fetched before party and players, which are read from game_data.
    game_data = (Gamedata)DM.GetComponent(typeof(Gamedata));
    item_ref = (ItemReferencer)DM.GetComponent(typeof(ItemReferencer));
    Popup_Mgr = (PopupManager)SceneMgr.GetComponent(typeof(PopupManager));
    item_creator = (ItemCreator)DM.GetComponent(typeof(ItemCreator));
    insignia_creator = (InsigniaCreator)DM.GetComponent(typeof(InsigniaCreator));
    pic_ref = (ImageReferencer)DM.GetComponent(typeof(ImageReferencer));
    name_ref = (NameReferencer)DM.GetComponent(typeof(NameReferencer));
    NPC_ref = (NPCReferencer)DM.GetComponent(typeof(NPCReferencer));
    map_ref = (MapData)DM.GetComponent(typeof(MapData));
    skill_ref = (SkillReferencer)DM.GetComponent(typeof(SkillReferencer));
    spell_ref = (SpellReferencer)DM.GetComponent(typeof(SpellReferencer));
    waction_ref = (WeaponactionsReferencer)DM.GetComponent(typeof(WeaponactionsReferencer));
    Music_mgr = (MusicMgr)SceneMgr.GetComponent(typeof(MusicMgr));
    Wiki_mgr = (WikiManager)DM.GetComponent(typeof(WikiManager));
    party = game_data.party_data;
    players = game_data.player_data;
    
    // Builds the lookup tables that later views read.
    initiate_itemslots();
    initiate_leveluphelptexts();
    initiate_enhancement_classnames();
    
    // Created here, so nothing that clears highlights can run before this method.
    highlights_active = new List<highlight_trackerclass>();
    initiate_spellids_array();
    
    fontsizes_set = false;
    choose_button_sizes();
    flip_all_setactives(true);
    flip_all_setactives(false);
  }
  
  private class npctrainerdata { //not in use
    public string npcname;
    public string locationname;
    public int skillmax;
    public Sprite pic;
  }
  
  void initiate_enhancement_classnames() {
    enhancement_itemclasses_text = new Dictionary<string,string>();
    enhancement_itemclasses_text["random"] = "ALL ITEMS\n(NOT INSIGNIA)";
    enhancement_itemclasses_text["melee weapons"] = "NON-STAFF NON-OFFHAND\nMELEE WEAPONS";
    enhancement_itemclasses_text["melee weapons and staff"] = "NON-OFFHAND\nMELEE WEAPONS";
    enhancement_itemclasses_text["melee weapons and offhand"] = "NON-STAFF\nMELEE WEAPONS";
    enhancement_itemclasses_text["melee weapons and staff and offhand"] = "ALL\nMELEE WEAPONS";
    enhancement_itemclasses_text["all weapons"] = "NON-OFFHAND\nWEAPONS"; //inconsistent: but this one means: all weapons with no offhand!
    enhancement_itemclasses_text["all weapons no offhand"] = "NON-OFFHAND\nWEAPONS";
    enhancement_itemclasses_text["all weapons and offhand"] = "ALL\nWEAPONS";
    enhancement_itemclasses_text["all armor"] = "ALL ARMOR\n(NO JEWELRY)";
    enhancement_itemclasses_text["armor or jewelry"] = "ARMOR OR JEWELRY\n(NOT INSIGNIA)";
    enhancement_itemclasses_text["jewelry"] = "RINGS AND AMULETS\n(NOT INSIGNIA)";
    enhancement_itemclasses_text["offhand"] = "OFFHAND WEAPONS\n(MAIN GAUCHE ETC.)";
    
    enhancement_itemclasses_text["blunt weapons"] = "1H and 2H\nBLUNT WEAPONS";
    enhancement_itemclasses_text["swords"] = "1H and 2H\nBLADE WEAPONS";
    enhancement_itemclasses_text["armor"] = "TORSO\nARMOR";
    enhancement_itemclasses_text["blade weapons"] = "1H and 2H\nBLADE WEAPONS";
  }
  
  /// <summary>
  /// A known category gets its fixed text. A single item class found in item_creator's "random"
  /// list is shown in capitals, so "ring" would show as "RING". Anything else logs a warning and
  /// shows "ALL ITEMS" on two lines.
  /// </summary>
  string give_enhancement_classnames(string category) {
    if (enhancement_itemclasses_text.ContainsKey(category)) {
      return enhancement_itemclasses_text[category];
    } else if (item_creator.itemclass_lists["random"].Contains(category)) {
      return category.ToUpper();
    }
    Debug.LogWarning("could not compute enhancement itemclass category: "+category);
    return "ALL\nITEMS";
  }
  
  // Update is called once per frame
  void Update () {
    // The timer is disarmed before acting, so the return fires once. A waiting_for_what other than
    // "return_from_inv" just disarms it.
    if (waiting_on_timer &&(Time.time > waiting_timertrigger)) {
      waiting_on_timer = false;
      if (waiting_for_what.Equals("return_from_inv")) {
        ((SceneManagement)SceneMgr.GetComponent(typeof(SceneManagement))).return_from_inventory();
      }
    }
  }
}
