/*
 * Sets up and displays the fight held by this scene manager. initiate_my_stuff caches the sibling
 * and data components and must run before start_fight, which uses them. start_fight resets the
 * per-fight state, builds the arena, places the six players, spawns each monster group and hands
 * control to turncode.fightturn. begin_player_turn then prepares the acting player's quick action
 * bar. The quick action, aborting_ and _dtp fields carry one action's details between the methods
 * of this class.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;

public partial class FightSceneManagement : ManagersThatResizeStuff
{
	/// <summary>
	/// The object holding the game data components: the referencers, Gamedata, SaveLoadScript,
	/// ItemCreator and ItemReferencer are all fetched from it.
	/// </summary>
	public GameObject DM;
	/// <summary>
	/// MusicMgr, SceneManagement and InventoryScreenHandler are fetched from this object.
	/// </summary>
	public GameObject SceneMgr;
	public GameObject ChooseTargetTypeText;
	public GameObject FightMessageText;
	public GameObject HPImpactText;
	public GameObject QuickActionsPanel;
	public GameObject AbortBtn;
	public List<GameObject> QuickActionBtns;
	/// <summary>
	/// Indexed by player number 0-5, one text each.
	/// </summary>
	public List<GameObject> PlayerTexts;
	/// <summary>
	/// Whether a button is active also records which players may be chosen: playertarget_clicked
	/// and fighttile_clicked check activeSelf before acting.
	/// </summary>
	public List<GameObject> PlayerTargetBtns;
	public List<GameObject> FightSpellLabels;
	/// <summary>
	/// One per player; all are hidden at the start of each turn and a player's is hidden at death.
	/// </summary>
	public List<GameObject> overlay_highlight;

	public FightCalculator calculator;
	public QuickactionScript QA_script;
	public TurnCode turncode;
	public ArenaManager arenaMgr;
	public FightVisualiser visualiser;
	public MusicMgr Music_mgr;
	public SkillReferencer skill_ref;
	public SpellReferencer spell_ref;
	public WeaponactionsReferencer waction_ref;
	public MonsterReferencer mon_ref;
	public List<Playerclass> players;

	/// <summary>
	/// Read from the save at each fight start; damagetomonster divides bleed damage by 25 plus this
	/// value.
	/// </summary>
	public int difficulty;
	public string fightoutcome = string.Empty; //"victory" or "defeat" once the fight is over
	public bool this_is_MIN_based_specialarena;
	public bool sp_regen_allowed; //the map lets mana come back
	public List<string> fightmessages = new List<string>();

	// quick action in progress
	public int playeracting;
	public int pl_acting_on_qa;
	public quickactionclass theqa_on_qa;
	public int spellid_on_qa;
	public int skillid_on_qa;
	public int level_on_qa;
	public int ol_on_qa;
	public int manacost_on_qa;
	public int range_on_qa;
	public bool still_ok_on_qa;
	/// <summary>
	/// True while a reserved quick action waits for its target; the targeted click handlers refuse
	/// to act while it is false.
	/// </summary>
	public bool abortbutton_showing;
	/// <summary>
	/// The caster and the reserved action: abort_Btn_clicked gives aborting_manacost and
	/// aborting_timecost back, and playertarget_clicked uses aborting_level as the effect level.
	/// </summary>
	public int playeraborting;
	public string aborting_type = string.Empty;
	public int aborting_level;
	public int aborting_manacost;
	public int aborting_timecost;
	public int aborting_skillspellnumber;

	// action details of the acting player
	public int attackrange;
	public string aname_for_actiondetails;
	public int aindex_for_actiondetails;
	public int actionrangefactor_for_actiondetails;
	public int sprintfactor;

	// distancetonextplayer
	public int monx_dist_to_pl;
	public int mony_dist_to_pl;
	public int xb_dist_mon;
	public int yb_dist_mon;
	public int aid_dist_to_pl;

	// damagetoplayer
	public int pl_dtp;
	public int monID_dtp;
	public bool poisonhit_dtp;
	public bool coldhit_dtp;
	public string stunhit_dtp;
	public bool crithit_dtp;
	public string critmess_dtp;
	public int lifestealresult_dtp;
	public string message_dtp;
	/// <summary>
	/// damagetomonster appends a short text per target here when just_short_dam_message is set,
	/// instead of printing a message itself.
	/// </summary>
	public string multipletargetmessage = string.Empty;
	public int dam_dtp;
	public int rawdam_dtp;
	public int physicalrawdam_dtp;
	public int leftdam_dtp;
	public float acfactor_dtp;
	public int resfactor_dtp;
	public int stunchance_dtp;
	public bool showphysicalparticles_dtp;
	public int critchance_dtp;
	public float critresfactor_dtp;
	public int phys_multi_dtp;
	public int ACboost_dtp;
	public int total_undead_factor_dtp;
	public int minimumforundeads_dtp;
	public int diff_factor_dtp;
	public int slice_min_dtp;
	public int slice_max_dtp;
	public int pierce_min_dtp;
	public int pierce_max_dtp;
	public int bludg_min_dtp;
	public int bludg_max_dtp;
	public int elec_min_dtp;
	public int elec_max_dtp;
	public int fire_min_dtp;
	public int fire_max_dtp;
	public int drain_min_dtp;
	public int drain_max_dtp;
	public int cold_min_dtp;
	public int cold_max_dtp;
	public int cold_freeze_dtp;
	public int magic_min_dtp;
	public int magic_max_dtp;
	public int poison_min_dtp;
	public int poison_max_dtp;
	public int bleedratio_dtp;
	public int bleedchance_dtp;
	public bool elem_particleswanted_dtp;
	public bool elem_soundwanted_dtp;
	public bool phys_soundwanted_dtp;
	public int ber_will_dtp;
	public bool berserkerresist_dtp;
	public int plspeed_dtp;
	public int movetime_dtp;
	public int strengthforstuncalc_dtp;
	public int factor_dtp;
	public int rawparachance_dtp;
	public int rawparastr_dtp;
	public int parares_dtp;
	public int realchance_dtp;
	public int realstr_dtp;
	public int maxdam_dtp;
	public int stealvalue_dtp;
	public int maxsteal_dtp;
	public bool killedhim_dtp;
	public string gender_dtp;

	/// <summary>
	/// The sub-components are initialised only after every reference is cached, and the quick
	/// action panel and abort button start hidden.
	/// </summary>
	public void initiate_my_stuff() {
		calculator = GetComponent<FightCalculator>();
		QA_script = GetComponent<QuickactionScript>();
		turncode = GetComponent<TurnCode>();
		arenaMgr = GetComponent<ArenaManager>();
		visualiser = GetComponent<FightVisualiser>();
		Music_mgr = SceneMgr.GetComponent<MusicMgr>();
		skill_ref = DM.GetComponent<SkillReferencer>();
		spell_ref = DM.GetComponent<SpellReferencer>();
		waction_ref = DM.GetComponent<WeaponactionsReferencer>();
		mon_ref = DM.GetComponent<MonsterReferencer>();
		players = DM.GetComponent<Gamedata>().player_data;
		calculator.initiate_my_stuff();
		GetComponent<FightspellCalculator>().initiate_my_stuff();
		QA_script.initiate_my_stuff();
		turncode.initiate_my_stuff();
		QuickActionsPanel.SetActive(false);
		AbortBtn.SetActive(false);
	}

	// Sets the fight up from what the world hands over, then the first turn.
	public void start_fight(List<int> mgrouptype_indices, List<int> spawner_origins, bool sp_regen, List<int> obstacle_chances, Int2 floor_tile, Int2 feature_tile, Int2 location_tile) {
		// Read anew for every fight, so a changed difficulty applies from the next fight on.
		difficulty = DM.GetComponent<SaveLoadScript>().what_is_difficulty();
		fightoutcome = string.Empty;
		this_is_MIN_based_specialarena = false;
		// Cleared so the rules of an earlier special arena do not carry over.
		arenaMgr.challenge_rules.Clear();
		sp_regen_allowed = sp_regen;
		fightmessages.Clear();
		FightMessageText.GetComponent<Text>().text = string.Empty;
		abortbutton_showing = false;
		// Summed from the monster groups below; declare_victory starts its gold from this value.
		fight_bonusgold = 0;
		calculator.build_arena(obstacle_chances, floor_tile, feature_tile, location_tile);
		// Two rows of three: i 0-2 go to (3,3), (3,4), (3,5) and i 3-5 to (2,3), (2,4), (2,5),
		// since 3 - i/3 gives the row and 3 + i%3 the column.
		for (int i = 0; i < 6; i++) {
			calculator.add_player(i, 3 - i / 3, 3 + i % 3);
			draw_player(i);
			update_playerconditions(i);
			update_playerdisplay(i);
		}
		for (int g = 0; g < mgrouptype_indices.Count; g++) {
			// A bad index is logged and skipped; the other groups still spawn.
			if (mgrouptype_indices[g] < 0 || mgrouptype_indices[g] >= mon_ref.monstergroups.Count) {
				Debug.LogError("not a valid monster group index: " + mgrouptype_indices[g]);
				continue;
			}
			mgroupclass grp = mon_ref.monstergroups[mgrouptype_indices[g]];
			fight_bonusgold += grp.bonus_gold;
			// The upper bound of Random.Range for ints is exclusive, so the +1 makes maintype_max
			// reachable: min 2 and max 4 give 2, 3 or 4 monsters.
			int count = Random.Range(grp.maintype_min, grp.maintype_max + 1);
			for (int m = 0; m < count; m++) {
				calculator.add_monster(grp.maintype);
			}
			// A per-mille roll of 0-999: a secondtype_chance of 250 spawns the second type a
			// quarter of the time, 0 never and 1000 always.
			if (Random.Range(0, 1000) < grp.secondtype_chance) {
				count = Random.Range(grp.secondtype_min, grp.secondtype_max + 1);
				for (int m = 0; m < count; m++) {
					calculator.add_monster(grp.secondtype);
				}
			}
		}
		// The bars are drawn once every monster exists, and the first turn starts only after all
		// setup is done.
		calculator.update_all_monsterhpbars();
		update_fightspelldisplay();
		turncode.fightturn();
	}

	// The acting player's choice: the quick action bar, the highlight and the keys of the turn view.
	public void begin_player_turn(int pl) {
		playeracting = pl;
		abortbutton_showing = false;
		// Clears the highlight of all six players and whatever lies on tile layer 8 at their
		// positions, so only the acting player ends up marked.
		for (int i = 0; i < 6; i++) {
			overlay_highlight[i].SetActive(false);
			Tile.DeleteTile(new Int2(calculator.fight_playerdata[i].posx, calculator.fight_playerdata[i].posy), 8);
		}
		setactinghighlight(pl);
		set_playeraction_start_details(pl);
		// Called with showing false, it removes the earlier tile marks and target buttons and
		// empties targetmode_showing.
		show_playertargets(false, pl, string.Empty, 0, string.Empty, false, false, false);
		AbortBtn.SetActive(false);
		QuickActionsPanel.SetActive(true);
		ChooseTargetTypeText.GetComponent<Text>().text = players[pl].playername + " ACTS";
		update_quickactiondisplay(pl);
		SceneMgr.GetComponent<SceneManagement>().change_key_state("fightturn view");
	}

	/// <summary>
	/// The whole history stays in fightmessages but only the last three are shown: with five
	/// messages, entries 2, 3 and 4 appear; TrimEnd drops the final newline.
	/// </summary>
	public void show_message_short_retainer(string message) {
		fightmessages.Add(message);
		string shown = string.Empty;
		for (int i = Mathf.Max(0, fightmessages.Count - 3); i < fightmessages.Count; i++) {
			shown += fightmessages[i] + "\n";
		}
		FightMessageText.GetComponent<Text>().text = shown.TrimEnd();
		Debug.Log(message);
	}

	/// <summary>
	/// Only the kind "heal" gets a plus sign; every other kind shows a minus. The position only
	/// goes to the log.
	/// </summary>
	public void show_hpimpact(int amount, string kind, int x, int y) {
		string sign = "-";
		if (kind.Equals("heal")) {
			sign = "+";
		}
		HPImpactText.GetComponent<Text>().text = sign + amount;
		Debug.Log("hp " + sign + amount + " at " + x + "," + y);
	}

	public void update_playerdisplay(int pl) {
		string state = players[pl].plhp + "/" + players[pl].plhpmax + " HP  " + players[pl].plsp + "/" + players[pl].plspmax + " SP";
		// The Count check keeps the index in range when fight_playerdata holds no entry for this
		// player yet; then the HP and SP text is shown.
		if (calculator.fight_playerdata.Count > pl && calculator.fight_playerdata[pl].status.Equals("dead")) {
			state = "DEAD";
		}
		PlayerTexts[pl].GetComponent<Text>().text = players[pl].playername + " " + state;
	}

	/// <summary>
	/// Buttons past the number of quick actions are hidden. Overclock raises only damage spells:
	/// level 2 gives a modifier of 200, so a cost of 6 shows as 12 SP. Daily actions show the
	/// tracker as uses left, others show it as recharge while above 0.
	/// </summary>
	public void update_quickactiondisplay(int pl) {
		List<quickactionclass> qas = players[pl].plquickactions;
		int ol = calculator.fscalculator.active_overclock_level(pl);
		for (int i = 0; i < QuickActionBtns.Count; i++) {
			QuickActionBtns[i].SetActive(i < qas.Count);
			if (i >= qas.Count) {
				continue;
			}
			string detail;
			if (qas[i].actiontype.Equals("spell")) {
				int cost = spell_ref.manacost_by_level(qas[i].skillspellnumber, qas[i].skillspelllevel);
				if (ol > 0 && spell_ref.spells_data[qas[i].skillspellnumber].is_this_a_damage_spell) {
					cost = overclock_manacost_modifier(ol) * cost / 100;
				}
				detail = cost + " SP";
			} else if (qas[i].actiontype.Equals("daily")) {
				detail = players[pl].what_is_tracker(qas[i].skillspellnumber) + " LEFT";
			} else if (players[pl].what_is_tracker(qas[i].skillspellnumber) > 0) {
				detail = "RECHARGING " + players[pl].what_is_tracker(qas[i].skillspellnumber);
			} else {
				detail = "READY";
			}
			QuickActionBtns[i].GetComponent<Text>().text = qas[i].actionname + " (" + detail + ")";
		}
	}

	/// <summary>
	/// Shows as many spells as there are labels at most; spells past the last label are not shown.
	/// </summary>
	public void update_fightspelldisplay() {
		clear_fightspelllabels();
		for (int i = 0; i < calculator.active_fightspells.Count && i < FightSpellLabels.Count; i++) {
			fightspellClass fs = calculator.active_fightspells[i];
			FightSpellLabels[i].GetComponent<Text>().text = fs.displayname + " (" + fs.duration + ")";
		}
	}

	/// <summary>
	/// Dead players are left undrawn; sprite set 2 is indexed by the player's class.
	/// </summary>
	public void draw_player(int pl) {
		if (calculator.fight_playerdata[pl].status.Equals("alive")) {
			Tile.SetTile(new Int2(calculator.fight_playerdata[pl].posx, calculator.fight_playerdata[pl].posy), FightCalculator.unitlayer, 2, players[pl].plclass);
		}
	}

	public void clear_playervisuals(int pl) {
		calculator.clear_visuals_at(calculator.fight_playerdata[pl].posx, calculator.fight_playerdata[pl].posy);
	}

	public void update_playerconditions(int pl) {
		if (calculator.fight_playerdata[pl].status.Equals("alive")) {
			calculator.draw_conditions(calculator.fight_playerdata[pl], players[pl].plhp, players[pl].plhpmax);
		}
	}

	/// <summary>
	/// The target handlers rely on this flag, so it is set together with the abort key state.
	/// </summary>
	public void set_abort_state() {
		abortbutton_showing = true;
		SceneMgr.GetComponent<SceneManagement>().change_key_state("fight abort");
	}

	public void set_safety_state() {
		SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
	}

	/// <summary>
	/// The target buttons and tile marks are left as they are.
	/// </summary>
	public void hide_all_but_AbortBtn_and_clickabletargets() {
		QuickActionsPanel.SetActive(false);
		AbortBtn.SetActive(true);
	}
}
