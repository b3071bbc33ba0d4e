/*
 * Inventory-screen code for one partial class. It fills the eight shared ability slots with the
 * spells or skills of the current group, and switches the screen between the skills view and the
 * three stats views (char, attack, resist). Each view switch works the same way: it sets
 * displaymode and its sub-mode string, calls hide_everything_but_playerselectpanel, enables only
 * the panels that view needs, and sends a key state to SceneManagement. execute_levelup applies
 * one level to players[pl] and fills and shows LevelUpPanel. exit_levelupscreen redraws the screen
 * for the same player, hides the panel and restores the "inv char view" key state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class InventoryScreenHandler : ManagersThatResizeStuff
{

	/// <summary>
	/// Collects, in ascending order, the spells_data indices whose spellgroup matches the current
	/// group, then fills slots 0 to 7 from that list. A group with more than eight spells shows
	/// only its first eight. For example, a group holding IDs 4, 9 and 12 fills slots 0 to 2, and
	/// slots 3 to 7 are hidden.
	/// </summary>
	private void display_spells()
	{


		// spell group buttons are set already after pl_button is pressed, eg in change_display_to_stats(false);
		
		clear_spelldetail();
		
		// The match below uses Equals, so it is an exact, case-sensitive comparison against this
		// internal name.
		string spellgroupname = spell_ref.give_spellgroup_internal_name(
			current_spellgroup
		);
		
		// Rebuilt on every call, so slot i always corresponds to list entry i, which holds that
		// spell's spells_data index.
		spellsinthisgroupandtheirID = new List<int>();
		// Starts at 1, so entry 0 of spells_data is never placed in a slot.
		for (int i = 1, n = spell_ref.spells_data.Count; i < n; i++)
		{

			if (spell_ref.spells_data[i].spellgroup.Equals(spellgroupname))
			{
				spellsinthisgroupandtheirID.Add(i);
			}

		}
		
		for (int i = 0; i < 8; i++) 
		{

				if (spellsinthisgroupandtheirID.Count > i)
				{
					SpellSkillslot_image[i].SetActive(true);
					int baseindex = spellsinthisgroupandtheirID[i];
					
					// 'check' for magic mediation result
					party.check_for_spell_prof_although_unknown(baseindex);
					// The known test runs after the check call above, so anything that call
					// changes already counts in this same pass.
					if (party.is_spell_known(baseindex))
					{
						SpellSkillslot_image[i].SetActive(true);
						// A known spell shows its picture and display name. An unknown one still
						// takes its slot but shows the question-mark sprite and a fixed two-line
						// label.
						SpellSkillslot_image[i].GetComponent<Image>().sprite = pic_ref.give_spell_pic(baseindex);
						SpellSkillslot_text[i].GetComponent<Text>().text = spell_ref.spells_data[baseindex].displayname;
					} else {
						SpellSkillslot_image[i].SetActive(true);
						SpellSkillslot_image[i].GetComponent<Image>().sprite = pic_ref.questionmark;
						SpellSkillslot_text[i].GetComponent<Text>().text = "UNKNOWN\nSPELL";
					}
					
				}
				else
				{
					// The text object is not the one being deactivated, so it is emptied
					// explicitly. Otherwise a label from a larger group drawn earlier would stay
					// visible.
					SpellSkillslot_image[i].SetActive(false);
					SpellSkillslot_text[i].GetComponent<Text>().text = string.Empty;
				}
			
		}	
		
	}
	
	/// <summary>
	/// Same pattern as display_spells, writing into the same eight SpellSkillslot objects, so
	/// whichever list was drawn last overwrites the other. The group name comes straight from
	/// skillgroupnames by list index rather than through a lookup method.
	/// </summary>
	private void display_skills()
	{

		clear_skilldetail();
		
		// current_skillgroup must be a valid index into skillgroupnames, or this indexing throws.
		string skillgroupname = skill_ref.skillgroupnames[
			current_skillgroup
		];
		
		skillsinthisgroupandtheirID = new List<int>();
		for (int i = 1, n = skill_ref.skills_data.Count; i < n; i++)
		{

			if (skill_ref.skills_data[i].skillgroup.Equals(skillgroupname))
			{
				skillsinthisgroupandtheirID.Add(i);
			}

		}
		
		for (int i = 0; i < 8; i++) 
		{

				if (skillsinthisgroupandtheirID.Count > i)
				{
					SpellSkillslot_image[i].SetActive(true);
					int baseindex = skillsinthisgroupandtheirID[i];
					// 'check' for magic mediation result
					party.check_for_skill_prof_although_unknown(baseindex);
					if (party.is_skill_known(baseindex))
					{
						SpellSkillslot_image[i].SetActive(true);
						// skill_pics is indexed by skill ID, so it needs an entry for every
						// skills_data index that can appear in a group.
						SpellSkillslot_image[i].GetComponent<Image>().sprite = pic_ref.skill_pics[baseindex];
						SpellSkillslot_text[i].GetComponent<Text>().text = skill_ref.skills_data[baseindex].displayname;
					} else {
						SpellSkillslot_image[i].SetActive(true);
						SpellSkillslot_image[i].GetComponent<Image>().sprite = pic_ref.questionmark;
						SpellSkillslot_text[i].GetComponent<Text>().text = "UNKNOWN\nSKILL";
					}
					
				}
				else
				{
					SpellSkillslot_image[i].SetActive(false);
					SpellSkillslot_text[i].GetComponent<Text>().text = string.Empty;
				}
			
		}
		
	}



	// SWITCH TO: SKILLS, WEAPONS, SPELLS PAGE!!
	
	public void change_display_to_skill_abilities()
	{
		// Panels are hidden first and the needed ones re-enabled afterwards, so the order of these
		// calls decides what stays visible.
		displaymode = "abilities";
		subdisplaymode_abilities = "skills";
		
		hide_everything_but_playerselectpanel();

		SceneMgr.GetComponent<SceneManagement>().change_key_state("inv skill view");

		PersonSelectPanel.SetActive(true);
		
		InvModeSelectPanel.SetActive(true);
			// Cyan marks the active mode tab and white the others. Every view switch here repaints
			// all four tabs, so no tab keeps a stale highlight.
			StatsBtn.GetComponent<Image>().color = Color.white;
			AbilitiesBtn.GetComponent<Image>().color = Color.cyan;
			ShopBtn.GetComponent<Image>().color = Color.white;
			LootBtn.GetComponent<Image>().color = Color.white;
		AbilitiesModeSelectPanel.SetActive(true);
			SkillsBtn.GetComponent<Image>().color = Color.cyan;
			WeaponBtn.GetComponent<Image>().color = Color.white;
			SpellsBtn.GetComponent<Image>().color = Color.white;
		
		// do not show this:
		EnhancerPanel.SetActive(false);
		DimTraderHeaderPanel.SetActive(false);
		DimTakerHeaderPanel.SetActive(false);
		BookStorePanel.SetActive(false);
		
		TalentpointPanel.SetActive(true);
		show_playerdetails_in_talentpointheader();
		
		SkillNarrativePanel.SetActive(true);
		SkillGroupSelectPanel.SetActive(true);
		// Entering this view always starts at the first skill group, whichever group was shown
		// last.
		skillgroup_selected(0);
		
		SpellNarrativePanel.SetActive(false);
		SpellGroupSelectPanel.SetActive(false);
		
		WeaponDetailPanel.SetActive(false);
		WeaponActionChoicePanel.SetActive(false);
		
		SpellsSkillsPanel.SetActive(true);
		
		RaiseSpellInfoPanel.SetActive(false);
		// Only the skill raise panel is shown here; the spell raise panel is turned off.
		RaiseSkillInfoPanel.SetActive(true);
		

	}		


	// EQUIPMENT, BACKPACK, AND DETAILS HERE!!	
	
	public void change_display_to_charstats(bool playturnpage)
	{

		// playturnpage only decides whether the page-turn sound plays; the rest of the switch runs
		// either way.
		if (playturnpage)
		{
			Music_mgr.play_turnpage_sound();			
		}		

		// The three stats views are identical apart from the sub-mode string, the key state, the
		// highlighted stats tab, and which details panel is enabled and filled.
		displaymode = "stats";
		subdisplaymode_stats = "char";
		
		hide_everything_but_playerselectpanel();
		
		PersonSelectPanel.SetActive(true);
		EquipmentPanel.SetActive(true); //item slots panel gameobject
			show_playerequipment();		
		ItemNarrativePanel.SetActive(true); //item description panel gameobject
			clear_item_narrative();
			
		SceneMgr.GetComponent<SceneManagement>().change_key_state("inv char view");
			
		ItemButtonPanel.SetActive(false);
		
		InvModeSelectPanel.SetActive(true);

			// Only one of the two buttons can be active, matching shop_or_loot_mode. Any other
			// value hides both. The "show shop" and "show loot" keys mirror the same tests.
			ShopBtn.SetActive(
				shop_or_loot_mode.Equals("shop")				
			);
			LootBtn.SetActive(
				shop_or_loot_mode.Equals("loot")				
			);	
			SceneMgr.GetComponent<SceneManagement>().change_key_active(
				"show shop", shop_or_loot_mode.Equals("shop")	
			);
			SceneMgr.GetComponent<SceneManagement>().change_key_active(
				"show loot", shop_or_loot_mode.Equals("loot")					
			);	
		
			StatsBtn.GetComponent<Image>().color = Color.cyan;
			AbilitiesBtn.GetComponent<Image>().color = Color.white;
			// The shop and loot buttons are recoloured even when inactive, so they are white
			// whenever they are next shown.
			ShopBtn.GetComponent<Image>().color = Color.white;
			LootBtn.GetComponent<Image>().color = Color.white;
		InvStatsModePanel.SetActive(true);
		StatsModeSelectPanel.SetActive(true);
		
			CharBtn.GetComponent<Image>().color = Color.cyan;
			AttackBtn.GetComponent<Image>().color = Color.white;
			ResistancesBtn.GetComponent<Image>().color = Color.white;		
		CharDetailsPanel.SetActive(true);
			// show_pl_charstats recalculates the player's stats before writing them, so the texts
			// match current equipment.
			show_pl_charstats();
		
		AttackDetailsPanel.SetActive(false);
		
		ResistDetailsPanel.SetActive(false);
		
		InventorySelectPanel.SetActive(true);
		InventorySortPanel.SetActive(true);
		InventoryChangePanel.SetActive(true);		
		// The stash start position is validated before the page and item displays read it.
		check_invstashstart_is_valid();
		update_invstash_pagedisplay();
		InventoryBigContentPanel.SetActive(true);
		
		update_invstash_itemdisplay();
		// always update, because it may think it should save itemdescipanel data which is no longer there
			
	}



	// ATTACK DETAILS HERE!!
	
	public void change_display_to_attackstats(bool playturnpage)
	{

		if (playturnpage)
		{
			Music_mgr.play_turnpage_sound();			
		}

		displaymode = "stats";
		subdisplaymode_stats = "attack";
		
		hide_everything_but_playerselectpanel();
		
		PersonSelectPanel.SetActive(true);
		EquipmentPanel.SetActive(true); //item slots panel gameobject
			show_playerequipment();		
		ItemNarrativePanel.SetActive(true); //item description panel gameobject
			clear_item_narrative();
					
		SceneMgr.GetComponent<SceneManagement>().change_key_state("inv attack view");
			
		ItemButtonPanel.SetActive(false);
		
		InvModeSelectPanel.SetActive(true);
		
			ShopBtn.SetActive(
				shop_or_loot_mode.Equals("shop")				
			);
			LootBtn.SetActive(
				shop_or_loot_mode.Equals("loot")				
			);	
			SceneMgr.GetComponent<SceneManagement>().change_key_active(
				"show shop", shop_or_loot_mode.Equals("shop")	
			);
			SceneMgr.GetComponent<SceneManagement>().change_key_active(
				"show loot", shop_or_loot_mode.Equals("loot")					
			);	
		
			StatsBtn.GetComponent<Image>().color = Color.cyan;
			AbilitiesBtn.GetComponent<Image>().color = Color.white;
			ShopBtn.GetComponent<Image>().color = Color.white;
			LootBtn.GetComponent<Image>().color = Color.white;
		InvStatsModePanel.SetActive(true);
		StatsModeSelectPanel.SetActive(true);
			CharBtn.GetComponent<Image>().color = Color.white;
			AttackBtn.GetComponent<Image>().color = Color.cyan;
			ResistancesBtn.GetComponent<Image>().color = Color.white;		
		CharDetailsPanel.SetActive(false);
		
		AttackDetailsPanel.SetActive(true);
			show_pl_attackstats();
		
		ResistDetailsPanel.SetActive(false);
		
		InventorySelectPanel.SetActive(true);
		InventorySortPanel.SetActive(true);
		InventoryChangePanel.SetActive(true);		
		check_invstashstart_is_valid();
		update_invstash_pagedisplay();
		InventoryBigContentPanel.SetActive(true);
		update_invstash_itemdisplay();

	}
	
	/// <summary>
	/// Uses the current pl with false. The panel is hidden afterwards and the key state is set back
	/// from "inv levelup", which execute_levelup set.
	/// </summary>
	public void exit_levelupscreen()
	{

		// remember, the pl was changed, but the page is not completely refreshed!
		change_player_and_update_display(pl, false);
		
		LevelUpPanel.SetActive(false);
		SceneMgr.GetComponent<SceneManagement>().change_key_state("inv char view");
		
	}
	
	/// <summary>
	/// Does not itself check pllevelups; show_pl_charstats shows LevelUpBtn only while pllevelups
	/// is above zero. One call raises overall and class level by one, consumes one pending
	/// level-up, and adds talent points, HP, SP, a class-based skill step and one coded bonus.
	/// </summary>
	public void execute_levelup()
	{
		
		SceneMgr.GetComponent<SceneManagement>().change_key_state("inv levelup");

		Music_mgr.play_levelup_sound();
		
		players[pl].pllevel = players[pl].pllevel + 1;
		players[pl].plclasslevel = players[pl].plclasslevel + 1;
		players[pl].pllevelups = players[pl].pllevelups - 1;
		
		// get bonus talentpoints, and add
		int tp_gained = players[pl].what_tp_gained_on_levelup();
		// tp_gained is kept for the talent point line of the panel.
		players[pl].plleveluppoints = players[pl].plleveluppoints + tp_gained;
		
		// decrease HP/SP gain on levelup based on difficulty
		
		int diffindex = DM.GetComponent<SaveLoadScript>().what_is_difficulty();
		
		// The HP roll is Random.Range(90,110), giving 90 to 109, plus two Random.Range(-5,6)
		// rolls, each -5 to 5, for 80 to 119 percent. That percentage multiplies
		// what_hp_gained_on_levelup and is divided by 100 with integer truncation. Example: a gain
		// value of 10 with a roll of 100 gives 10, and a roll of 85 gives 8.
		int levels_above_five;
		
		// calculate HP, SP
		
		int adjusted_hp_increase =
			// RANDOM VALUE: background oscillator
			(
				Random.Range(90, 110)
			+
				Random.Range(-5,6)
			+	Random.Range(-5,6)
			)
		 	*
			// check: to see what is the hpgain chance
			players[pl].what_hp_gained_on_levelup()
		/ 100;
		
		// 100% hp up to difficulty 5
		// above that, the gain is divided by 15% more per level
		// at 15, only 40%, and it's only going to drop further!
		if (diffindex > 5)
		{
			// Only difficulties above 5 reach this block.
			levels_above_five = diffindex - 5;
			
			// Divides by 100 + 15 per level above five. Example: difficulty 8 gives a divisor of
			// 145, so 10 * 100 / 145 truncates to 6.
			adjusted_hp_increase =
				adjusted_hp_increase
			* 100
			/
				(100 + levels_above_five*15)
			;
		}
		
		// The level always gives at least 1 health, even if rolling and scaling truncated the gain
		// to 0.
		adjusted_hp_increase = Mathf.Max(
			1, adjusted_hp_increase
		);
		
		// Both the maximum and the base maximum grow by the same amount.
		players[pl].plhpmax = players[pl].plhpmax + adjusted_hp_increase;
		players[pl].plbasehpmax = players[pl].plbasehpmax + adjusted_hp_increase;
		if (players[pl].plhp > 0) // do not resurrect by levelling up
		{
			players[pl].plhp = players[pl].plhp + adjusted_hp_increase;
		}
		

		// Separate rolls but the same 80 to 119 percent range and the same difficulty scaling as
		// HP, using what_sp_gained_on_levelup.
		int adjusted_sp_increase =
			// RANDOM VALUE: background oscillator
			(
				Random.Range(90, 110)
			+
				Random.Range(-5,6)
			+	Random.Range(-5,6)
			)
		 	*
			// check: to see what is the spgain chance
			players[pl].what_sp_gained_on_levelup()
		/ 100;
		
		if (diffindex > 5)
		{
			levels_above_five = diffindex - 5;
			
			adjusted_sp_increase =
				adjusted_sp_increase
			* 100
			/
				(100 + levels_above_five*15)
			;
		}
		
		// Random.Range(0,13) gives 0 to 12, and integer division by 10 turns that into 1 only for
		// 10, 11 and 12. So the floor is 1 with chance 3/13 and otherwise 0, and a mana gain of 0
		// is possible.
		adjusted_sp_increase = Mathf.Max(
			Random.Range(0,13)/10, adjusted_sp_increase
		);
			
		
		players[pl].plspmax = players[pl].plspmax + adjusted_sp_increase;
		players[pl].plbasespmax = players[pl].plbasespmax + adjusted_sp_increase;
		// Unlike HP, current SP is raised whatever its value.
		players[pl].plsp = players[pl].plsp + adjusted_sp_increase;

		// Skill 62 rises only while its proficiency is below 100. The class tests below use
		// plclasslevel after this level's increment.
		if (
			players[pl].what_is_skill_prof(62, false) < 100
		)
		{
		
			if (players[pl].plclass == 3 || players[pl].plclass == 13) // Mind Mage: command skill upped every time
			{
				players[pl].increase_skilllevel(
					62,
					1
				);
			}
			else if (players[pl].plclass == 2) // command: upped every 4 levels
			{
				// Example: a class level going from 7 to 8 gives 8 % 4 == 0, so the skill rises.
				// Levels 5, 6 and 7 give nothing.
				if (players[pl].plclasslevel % 4 == 0)
				{
					players[pl].increase_skilllevel(
						62,
						1
					);
				}
			}
			else if (players[pl].plclass == 11) // Mystic Theurge: command skill: every 3 levels
			{
				if (players[pl].plclasslevel % 3 == 0)
				{
					players[pl].increase_skilllevel(
						62,
						1
					);
				}
			}
					
		}
		
		
		// update display
		
		string pronoun = "HE";
		
		// The pronoun is chosen only from is_male and is used only in the level line.
		if (!players[pl].is_male)
		{
			pronoun = "SHE";
		}
		
		LevelUpHeaderText.GetComponent<Text>().text =
			players[pl].playername.ToUpper() + " HAS ADVANCED A LEVEL!";
		LevelUpLevelText.GetComponent<Text>().text =
			pronoun + " IS NOW OVERALL LEVEL " 
			+ players[pl].pllevel +
			",";
		LevelUpClasslevelText.GetComponent<Text>().text =
			"AND A LEVEL " 
			+ players[pl].plclasslevel + " "
			+ name_ref.give_classname(
			players[pl].plclass).ToUpper() +
			".";
			
		// The HP and SP lines are written here with the first gains. A matching "hp" or "sp" bonus
		// later replaces the variable, but this text keeps the earlier number.
		LevelUpHPText.GetComponent<Text>().text =
			"HEALTH + "
			+ adjusted_hp_increase;
		LevelUpSPText.GetComponent<Text>().text =
			"MANA + "
			+ adjusted_sp_increase;

		LevelUpTPText.GetComponent<Text>().text = 
			"TALENTPOINTS +"
			+ tp_gained;
		
		// The class picture uses both the class and the player's picture index.
		LevelUpExtraImage.GetComponent<Image>().sprite = 
			pic_ref.give_playerclass_pic(players[pl].plclass, players[pl].plpic_index);

		LevelUpExtraText.GetComponent<Text>().text = string.Empty;

		// easier to see what class you are now
		// cool to see what extra bonus you get


		// Usual levelup instructions
		string levelup_bonus_code = players[pl].what_extra_gained_on_levelup(false);
		
		// The bonus code from what_extra_gained_on_levelup(false) is matched in order: exact "hp",
		// "sp", "str", "dex", then substring tests, with the first match winning. An unmatched
		// code logs an error and grants +1 strength.
		string bonusdescriptor = string.Empty;
		
		// give EXACT bonus from possibilities pre-calculated
		
		if (levelup_bonus_code.Equals("hp"))
		{
			
			// give extra hp as a bonus too!
			adjusted_hp_increase = Mathf.Max(
			// RANDOM VALUE: oscillator
				adjusted_hp_increase + 1, 
				(
					Random.Range(100, 110)
				+
					Random.Range(0,11)
				+	Random.Range(0,11)
				)
				*
					adjusted_hp_increase / 100
			);
			
						
			// The bonus is the larger of the first gain + 1 and a 100 to 129 percent roll of the
			// first gain. Example: a first gain of 10 with a roll of 115 gives max(11, 11) = 11,
			// added on top of the 10 already given.
			players[pl].plhpmax = players[pl].plhpmax + adjusted_hp_increase;
			players[pl].plbasehpmax = players[pl].plbasehpmax + adjusted_hp_increase;
			if (players[pl].plhp > 0) // do not resurrect by levelling up
			{
				players[pl].plhp = players[pl].plhp + adjusted_hp_increase;
			}
			
			
			bonusdescriptor =
				"BONUS: HEALTH + "
				+ adjusted_hp_increase;
			
		} else if (levelup_bonus_code.Equals("sp")) {
			// give extra sp as a bonus too!
			adjusted_sp_increase = Mathf.Max(
			// RANDOM VALUE: oscillator
				adjusted_sp_increase + 1, 
				(
						Random.Range(100, 110)
					+
						Random.Range(0,11)
					+	Random.Range(0,11)
				)				
				*
				adjusted_sp_increase / 100
			);
						
			// With a first mana gain of 0 the roll gives 0, so max(0 + 1, 0) makes the bonus 1.
			players[pl].plspmax = players[pl].plspmax + adjusted_sp_increase;
			players[pl].plbasespmax = players[pl].plbasespmax + adjusted_sp_increase;
			players[pl].plsp = players[pl].plsp + adjusted_sp_increase;

			bonusdescriptor = 
				"BONUS: MANA + "
				+ adjusted_sp_increase;
			
		} else if (levelup_bonus_code.Equals("str")) {

			players[pl].plbaseSTR =
				1 + players[pl].plbaseSTR;
			
			bonusdescriptor = 
				"BONUS: STRENGTH + 1";
			
		} else if (levelup_bonus_code.Equals("dex")) {

			players[pl].plbaseDEX =
				1 + players[pl].plbaseDEX;		
				
			bonusdescriptor = 
				"BONUS: DEXTERITY + 1";
			
		} else if (levelup_bonus_code.Contains("acc +") ) {

			int accuracy_bonus = 3;
			// Reads only the single character right after "acc +", assuming the code starts there.
			// So "acc +4" gives 4, while "acc +12" would give 1.
			if (!(int.TryParse(levelup_bonus_code[5]+string.Empty, out accuracy_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				// TryParse sets its out value to 0 on failure, so the default must be assigned
				// again here. The same holds for every parsed bonus below.
				accuracy_bonus = 3;
			}
			players[pl].plbasetohit =
				accuracy_bonus + players[pl].plbasetohit;		

			bonusdescriptor = 
				"BONUS: ACCURACY + "
				+ accuracy_bonus;
			
		} else if (levelup_bonus_code.Contains("evade +") ) {

			int evade_bonus = 3;
			// "evade +" takes seven characters, so the digit is at index 7.
			if (!(int.TryParse(levelup_bonus_code[7]+string.Empty, out evade_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				evade_bonus = 3;
			}

			players[pl].plbaseevade =
				evade_bonus + players[pl].plbaseevade;		

			bonusdescriptor = 
				"BONUS: EVASION + "
				+ evade_bonus;
			
		} else if (levelup_bonus_code.Contains("armor +") ) {
			
			int armor_bonus = 5;
			// Same layout as evade: one digit at index 7, default 5.
			if (!(int.TryParse(levelup_bonus_code[7]+string.Empty, out armor_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				armor_bonus = 5;
			}
						
			// One parsed amount is added to all three armor types, and the text shows it three
			// times, for example "+ 5/5/5".
			players[pl].plbaseAC_bludg =
				armor_bonus + players[pl].plbaseAC_bludg;		

			players[pl].plbaseAC_pierce =
				armor_bonus + players[pl].plbaseAC_pierce;		

			players[pl].plbaseAC_slice =
				armor_bonus + players[pl].plbaseAC_slice;		
				
			bonusdescriptor = 
				"BONUS: ARMOR CLASS + "
				+ armor_bonus
				+"/"
				+armor_bonus
				+"/"
				+armor_bonus
				;
			
		} else if (levelup_bonus_code.Contains("resist elem +") ) {
			
			int resist_bonus = 3;
			// "resist elem +" takes thirteen characters, so the digit is at index 13. The amount
			// goes to cold, lightning, fire and poison alike.
			if (!(int.TryParse(levelup_bonus_code[13]+string.Empty, out resist_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				resist_bonus = 3;
			}

			players[pl].plbaserescold =
				resist_bonus + players[pl].plbaserescold;		

			players[pl].plbasereselec =
				resist_bonus + players[pl].plbasereselec;		

			players[pl].plbaseresfire =
				resist_bonus + players[pl].plbaseresfire;		

			players[pl].plbaserespoison =
				resist_bonus + players[pl].plbaserespoison;		
				
			bonusdescriptor = 
				"BONUS: RESIST CO/FI/LI/PO + "
				+ resist_bonus
				;
			
		} else if (levelup_bonus_code.Contains("speed +") ) {
			
			int speed_bonus = 2;
			// One digit at index 7, default 2.
			if (!(int.TryParse(levelup_bonus_code[7]+string.Empty, out speed_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				speed_bonus = 2;
			}

			players[pl].plbasespeed =
				speed_bonus + players[pl].plbasespeed;		
				
			bonusdescriptor = 
				"BONUS: SPEED + "
				+ speed_bonus
				;
			
		} else if (levelup_bonus_code.Contains("crit +") ) {
			
			int crit_bonus = 1;
			// "crit +" takes six characters, so the digit is at index 6. The text shows it as a
			// percentage.
			if (!(int.TryParse(levelup_bonus_code[6]+string.Empty, out crit_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				crit_bonus = 1;
			}

			players[pl].plchancecritbase =
				players[pl].plchancecritbase + crit_bonus
				;			

			bonusdescriptor = 
				"BONUS: CRITICAL HITS +"
				+ crit_bonus
				+"%";
			
		} else if (levelup_bonus_code.Contains("vs undead +") ) {

			int undead_bonus = 5;
			// Reads exactly the two characters after "vs undead +", so the amount is written with
			// two digits, such as "vs undead +10".
			string undead_digits = string.Empty + levelup_bonus_code[11] + levelup_bonus_code[12] + string.Empty;
			if (!(int.TryParse(undead_digits, out undead_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				undead_bonus = 5;
			}

			players[pl].plbaseundead_boost =
				undead_bonus + players[pl].plbaseundead_boost;		
				
			bonusdescriptor = 
				"BONUS: DAM VS UNDEAD +"
				+ undead_bonus
				+"%";
			
		} else if (levelup_bonus_code.Contains("tp +") ) {
			
			int tp_bonus = 1;
			// "tp +" takes four characters, so the digit is at index 4. These points add to the
			// ones gained earlier in this level-up.
			if (!(int.TryParse(levelup_bonus_code[4]+string.Empty, out tp_bonus)) )
			{
				Debug.LogError("invalid levelup bonus: " + 
					levelup_bonus_code);
				tp_bonus = 1;
			}
			
			players[pl].plleveluppoints =
				tp_bonus + players[pl].plleveluppoints;		
				
			bonusdescriptor = 
				"BONUS: TALENTPOINTS + "
				+ tp_bonus;
			
		} else {

			Debug.LogError("invalid levelup bonus: " + 
				levelup_bonus_code);
			
			// invalid code: give +1 str as default this time round
			players[pl].plbaseSTR =
				1 + players[pl].plbaseSTR;
			
			bonusdescriptor = 
				"BONUS: STRENGTH + 1";			
			
		}

		// foul ones get also undead skill
		if (players[pl].playerfeats.Contains("FOUL ONE")
			)
		{

			// Skill 67 rises while below 99. Skill 68 also needs an overall level above 14, so it
			// first rises at level 15. The suffix is plural only when both rose, and nothing is
			// added when neither did.
			bool skill1 = false;
			bool skill2 = false;
			
			if (players[pl].what_is_skill_prof(67, false) < 99) 
			{
				players[pl].increase_skilllevel(67, 1);
				skill1 = true;
			}
			if (players[pl].what_is_skill_prof(68, false) < 99 && players[pl].pllevel > 14)
			{
				players[pl].increase_skilllevel(68, 1);
				skill2 = true;
			}
			

			if (skill1 && skill2) {
				bonusdescriptor += ", UNDEAD SKILLS+";
			} else if (skill1 || skill2) {
				bonusdescriptor += ", UNDEAD SKILL+";
			}

		}

		// Set after the bonus and the feat suffix are both settled, so the panel shows the full
		// descriptor.
		LevelUpExtraText.GetComponent<Text>().text = string.Empty + bonusdescriptor;

		// Quest 60 counts as passed when its status is "fulfilled" or "rewarded". Stats are
		// recalculated after every base value above has changed, so derived values include them.
		bool gated = party.what_is_queststatus(60).Equals("fulfilled") || party.what_is_queststatus(60).Equals("rewarded");

		game_data.calculate_playerstats(pl, gated);
		
		LevelUpHelpText.GetComponent<Text>().text = string.Empty+give_levelup_class_hints(players[pl].plclass);
		
		LevelUpPanel.SetActive(true);
		
		// Runs last, after stats are recalculated, so quick actions are checked against the new
		// values.
		party.check_all_quickactions__for_updates(pl);
	}
	
	public string give_levelup_class_hints(int plclass)
	{

		// Any class index outside 0 to Count-1 returns a fixed error text instead of throwing.
		if (
			(leveluphelptexts.Count > plclass)
			&&
			(plclass > -1)
		)
		{
			return string.Empty + leveluphelptexts[plclass];
		} else {
			return "INTERNAL ERROR. NO CLASS HELP TEXT FOR CLASS " + plclass + ". PLEASE TELL THE DEVELOPER.";
		}
	}
		
	

	// RESIST DETAILS HERE!!	
	
	public void change_display_to_resiststats(bool playturnpage)
	{

		if (playturnpage)
		{
			Music_mgr.play_turnpage_sound();			
		}

		displaymode = "stats";
		subdisplaymode_stats = "resist";
		
		
		hide_everything_but_playerselectpanel();
		
		PersonSelectPanel.SetActive(true);
		EquipmentPanel.SetActive(true); //item slots panel gameobject
			show_playerequipment();		
		ItemNarrativePanel.SetActive(true); //item description panel gameobject
			clear_item_narrative();
			
			
		SceneMgr.GetComponent<SceneManagement>().change_key_state("inv resist view");
			
		ItemButtonPanel.SetActive(false);
		
		InvModeSelectPanel.SetActive(true);
		
			ShopBtn.SetActive(
				shop_or_loot_mode.Equals("shop")				
			);
			LootBtn.SetActive(
				shop_or_loot_mode.Equals("loot")				
			);	
			SceneMgr.GetComponent<SceneManagement>().change_key_active(
				"show shop", shop_or_loot_mode.Equals("shop")	
			);
			SceneMgr.GetComponent<SceneManagement>().change_key_active(
				"show loot", shop_or_loot_mode.Equals("loot")					
			);	
		
			StatsBtn.GetComponent<Image>().color = Color.cyan;
			AbilitiesBtn.GetComponent<Image>().color = Color.white;
			ShopBtn.GetComponent<Image>().color = Color.white;
			LootBtn.GetComponent<Image>().color = Color.white;
		InvStatsModePanel.SetActive(true);
		StatsModeSelectPanel.SetActive(true);
			CharBtn.GetComponent<Image>().color = Color.white;
			AttackBtn.GetComponent<Image>().color = Color.white;
			ResistancesBtn.GetComponent<Image>().color = Color.cyan;		
		CharDetailsPanel.SetActive(false);
		
		AttackDetailsPanel.SetActive(false);
		
		ResistDetailsPanel.SetActive(true);
			show_pl_resiststats();
		
		InventorySelectPanel.SetActive(true);
		InventorySortPanel.SetActive(true);
		InventoryChangePanel.SetActive(true);		
		check_invstashstart_is_valid();
		update_invstash_pagedisplay();
		InventoryBigContentPanel.SetActive(true);	
		update_invstash_itemdisplay();
		
			
	}
	
	/// <summary>
	/// Recalculates stats with the same quest-60 gate as execute_levelup, then fills the char
	/// panel. While level-ups are pending, the level-up button and key are on and the feat text is
	/// blank; otherwise the first birth feat is shown.
	/// </summary>
	private void show_pl_charstats()
	{

		bool gated = party.what_is_queststatus(60).Equals("fulfilled") || party.what_is_queststatus(60).Equals("rewarded");

		game_data.calculate_playerstats(pl, gated);
		// just to make sure!

		
		if (players[pl].pllevelups > 0)			
		{
					LevelUpBtn.SetActive(true);
					SceneMgr.GetComponent<SceneManagement>().change_key_active(
						"level up", true
					);
					FeatText.GetComponent<Text>().text = string.Empty;
		} else {
					LevelUpBtn.SetActive(false);
					SceneMgr.GetComponent<SceneManagement>().change_key_active(
						"level up", false
					);

					if (players[pl].playerfeats.Count > 0)
					{
						// Only index 0 of playerfeats is shown, even when the list holds more.
						FeatText.GetComponent<Text>().text = "BIRTH FEAT:\n"+players[pl].playerfeats[0].ToUpper();
						// only display first feat, if any
					} else {
						FeatText.GetComponent<Text>().text = "BIRTH FEAT:\nNONE";						
					}
		}
		
		// textfields

		string written_levelup_symbol = string.Empty;
		if (players[pl].pllevelups > 0)
		{
			written_levelup_symbol = "+ !!";
		}
		
		// Example: a level 7 player with pending level-ups reads "( Level 7+ !! )".
		string charlevel = players[pl].playername+ " ( Level " + players[pl].pllevel + written_levelup_symbol + " )";	
		string charclasslevel = name_ref.give_classname(players[pl].plclass)
			+ " ( Class Level "+ players[pl].plclasslevel + " )";
		
		string charexplevel = "Next Level: "
			+ players[pl].plexpfornextlevel
			+ " more XP";

		Char_classtext.GetComponent<Text>().text = 
			charlevel
			+"\n"
			+charclasslevel
			+ "\n"
			+charexplevel;
			
		
		Char_hptext.GetComponent<Text>().text =
			players[pl].plhp
			+ " / "
			+players[pl].plhpmax;
				
		Char_sptext.GetComponent<Text>().text =
			players[pl].plsp
			+ " / "
			+ players[pl].plspmax;
				
		// Gold belongs to the party, so it reads the same for every selected player.
		Char_goldtext.GetComponent<Text>().text =
			string.Empty+party.partygold;		
				
		// Strength, dexterity, speed and evasion show the "real" values from the recalculation,
		// not the base ones that level-ups raise.
		Char_strtext.GetComponent<Text>().text =
			string.Empty+players[pl].plrealSTR;
						
		Char_dextext.GetComponent<Text>().text =
			string.Empty+players[pl].plrealDEX;
								
		Char_speedtext.GetComponent<Text>().text =
			string.Empty+players[pl].plrealspeed;
										
		Char_evadetext.GetComponent<Text>().text =
			string.Empty+players[pl].plrealevade;
										
		Char_ACslicetext.GetComponent<Text>().text =
			string.Empty+players[pl].plAC_slice;
												
		Char_ACpiercetext.GetComponent<Text>().text =
			string.Empty+players[pl].plAC_pierce;
														
		// The force label shows plAC_bludg, the value armor bonuses add to alongside pierce and
		// slice.
		Char_ACforcetext.GetComponent<Text>().text =
			string.Empty+players[pl].plAC_bludg;
    }
	
}
