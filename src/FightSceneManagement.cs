using System.Collections.Generic; //generic lists and other generic list classes
using UnityEngine;
using UnityEngine.UI; //need this for the Unity 4.6 UI stuff.

public partial class FightSceneManagement : ManagersThatResizeStuff
{

	#region public functions

	public void act_on_quickactionclick(int qac)
	{

		//first some evaluation stuff to see what is the type of player quickaction and where to take stuff from if such a quick action is triggered.
		//qac = quick action clicked. These are Quickaction-spells and Quickaction-cooldownskills and Quickaction-dailyskills.

		pl_acting_on_qa = playeracting;
		theqa_on_qa = players [pl_acting_on_qa].plquickactions [qac];//plquickactions stores the arrays for what the button does.

		if (theqa_on_qa.actiontype.Equals ("spell")) {

			spellid_on_qa = theqa_on_qa.skillspellnumber;
			level_on_qa = theqa_on_qa.skillspelllevel;
			ol_on_qa = calculator.fscalculator.active_overclock_level (pl_acting_on_qa);
			manacost_on_qa = spell_ref.manacost_by_level (spellid_on_qa, level_on_qa);
			if (ol_on_qa > 0 & spell_ref.spells_data [spellid_on_qa].is_this_a_damage_spell == true)
				manacost_on_qa = overclock_manacost_modifier (ol_on_qa) * manacost_on_qa / 100;
			else if (ol_on_qa < 0)
				ol_on_qa = 0;
			//now check whether we can afford the spell.
			if (players [pl_acting_on_qa].plsp < manacost_on_qa) {
				//not enough dough!
				show_message_short_retainer ("Not enough mana to cast this spell.");
			} else if (calculator.fscalculator.is_there_magicblock_active_on_player (pl_acting_on_qa)) {
				show_message_short_retainer ("A powerful spell is currently blocking this player from using any magic.");
			} else {//now we cast the initial effect on the current player that used the quickaction if such an effect is to spend.
				bool recalcactival = false;

				players [pl_acting_on_qa].plsp = players [pl_acting_on_qa].plsp - manacost_on_qa;
				calculator.increase_playertimer_for_spelluse (pl_acting_on_qa, spellid_on_qa,ol_on_qa);
				switch (spellid_on_qa) { //order according to spell number

				case 1://REPLENISH: choose which player the hp boost goes to & which player gets hungry
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 2://LIFEDRAIN: choose the player who receives the hp, the target has to be a monster.
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 3://CURE POISON: choose the target player (of own team).
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 4://HEALGROUP: would be so handy to have it instantly be used.
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 5://BARRIER: choose the beneficiary
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 6://RESURRECT: choose the target player (of own team).
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 7://REFUE: pick a player
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 8://FIREATTACK choose the area
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "areaimpact", 9 + level_on_qa / 2, "tiles_in_range", false, true, false);
					break;
				case 9://POISON DART target choosing
					range_on_qa = calculator.what_is_range_of_poison_dart (level_on_qa);
					if (calculator.shortest_distance_to_any_monstersnexttoplayer (pl_acting_on_qa) < range_on_qa + 1) {
						//there is a good target
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "normal", range_on_qa, "foe", false, true, false);//makes the buttons show
					} else {
						show_message_short_retainer ("There is no target in range (which is " + range_on_qa + ").");
						recalcactival = true;
					}
					break;
				case 11://STUN TARGET
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 12://HOMING: choose target within range
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				//case 13 is free
				case 14://MASS HEAL- would be so good to have it instantly run
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_heal_spells ()) {
						show_message_short_retainer ("You cannot use heal spells in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					} else
						recalcactival = true;
					break;
				case 15://STUN choosing the target
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 16://More circular damage targeting
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "areaimpact", 9 + level_on_qa / 2, "tiles_in_range", false, true, false);
					break;
				case 17://choose the target player (of own team).
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 19://TIMEBOMB
					set_safety_state ();
					abortbutton_showing = false;
					QA_script.execute_ignite_spell (pl_acting_on_qa, level_on_qa);
					turncode.fightturn ();
					break;
				case 20://resistfire
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_resfire_spell (pl_acting_on_qa, 0, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " boosts the fire resistance of the party!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				case 21://holy smite one time bomb
					//first: check whether there is no Holy Smite bomb active for that player, because this one explodes only once for each caster
					if (calculator.fscalculator.no_fightspell_with_this_spellid_already (pl_acting_on_qa, spellid_on_qa)) {
						set_safety_state ();
						QA_script.execute_holysmite_spell (pl_acting_on_qa, level_on_qa);
						update_fightspelldisplay ();
						turncode.fightturn ();
					} else {
						show_message_short_retainer ("There is already a Holy Smite effect active for " + players [pl_acting_on_qa].playername + ".");
						recalcactival = true;
					}
					break;
				case 22://LIGHTNING from melee target
					range_on_qa = 1;
					if (calculator.shortest_distance_to_any_monstersnexttoplayer (pl_acting_on_qa) < range_on_qa + 1) {
						//there is a good target
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "normal", range_on_qa, "foe", false, true, false);//makes the buttons show
					} else {
						show_message_short_retainer ("There is no target in range (which is " + range_on_qa + ").");
						recalcactival = true;
					}
					break;
				case 23://resist evil
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_resevil_spell (pl_acting_on_qa, 0, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " boosts the evil and lifedrain resistance of the party!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				case 24://NECROTIC TROIKA one time target only
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 25://resist cold (freeze & frost also is under this protection)
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_rescold_spell (pl_acting_on_qa, 0, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " boosts the cold and frost effect resistance of the party!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				case 26://PLAGUE CLOUD - which enemy should this be cast on?
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				//case 27-28 are free
				case 29://resist poison
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_respoison_spell (pl_acting_on_qa, 0, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " boosts the poison resistance of the party!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				//case 30-32 are free
				case 33://resist magic (because of area damage)
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_resmagic_spell (pl_acting_on_qa, 0, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " boosts the magic resistance of the party!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				case 34://INTERCEPTMANA GATE
					set_safety_state ();
					abortbutton_showing = false;
					QA_script.execute_magicrupture_spell (pl_acting_on_qa, level_on_qa);
					turncode.fightturn();
					break;
				case 35://MASS PARALYSIS
					set_safety_state ();
					abortbutton_showing = false;
					QA_script.execute_massparalyse_spell (pl_acting_on_qa, level_on_qa);
					turncode.fightturn ();
					break;
				//case 36-37 are free
				case 38://MEGA AREA AURA WEAKEN- can define any area to create an impact in.
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "areaimpact", 99, "tiles_in_range", false, true, false);
					break;
				case 39://BIG TARGET AURA ARMOUR CORROSION;
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 9 + (level_on_qa * 3) / 2, "foe", false, true, false);
					break;
				case 40://resist lightning (because of area damage)
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_reselec_spell (pl_acting_on_qa, 0, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " boosts the lightning resistance of the party!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				//case 41 is free;
				case 42://MINOR QUAKE BIG
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 43://TREMOR instant cast no monstertarget and direct area damage
					set_safety_state ();
					abortbutton_showing = false;
					bool wasanEarthquakeKill = QA_script.execute_tremor_spell (pl_acting_on_qa, level_on_qa);
					if (!wasanEarthquakeKill)
						turncode.fightturn ();
					else {
						fightoutcome = "victory";
						declare_victory ();
						return;
					}
					break;
				case 44://SUMMON GOLEM
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_any_summons ()) {
						show_message_short_retainer ("You cannot use summoning abilities in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						set_safety_state ();
						abortbutton_showing = false;
						QA_script.execute_summongolem_spell (pl_acting_on_qa, level_on_qa);
						turncode.fightturn ();
					} else
						recalcactival = true;
					break;
				//case 45 here free
				case 47://HEALING AURA
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_heal_spells ()) {
						show_message_short_retainer ("You cannot use heal spells in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						set_safety_state ();
						abortbutton_showing = false;
						QA_script.execute_healingaura_spell (pl_acting_on_qa, level_on_qa);
						turncode.fightturn ();
					} else
						recalcactival = true;
					break;
				case 49://CURE DEBILITIES
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_heal_spells ()) {
						show_message_short_retainer ("You cannot use heal spells in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					} else
						recalcactival = true;
					break;
				//case 50 here free
				case 51://MASS SNARE
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 52://GROUP SNARE - rooting an enemy target
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 53://TIME SHIFT
					set_safety_state ();
					abortbutton_showing = false;
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_slow_spell (pl_acting_on_qa, -1, level_on_qa, true));
					calculator.active_fightspells.Add (QA_script.specify_fightspell_from_haste_spell (pl_acting_on_qa, -1, level_on_qa, true));
					update_fightspelldisplay ();
					show_message_short_retainer (players [pl_acting_on_qa].playername + " casts TIME SHIFT!");
					calculator.record_spelluse_and_record_potential_gain (pl_acting_on_qa, spellid_on_qa);
					Music_mgr.play_spell_sound ("blessing");
					turncode.fightturn ();
					break;
				//case 54-56 are free
				case 57://DISPEL
					set_safety_state ();
					abortbutton_showing = false;
					QA_script.execute_dispel_spell (pl_acting_on_qa, level_on_qa);
					turncode.fightturn ();
					break;
				case 58://FEAR spell
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				//case 59-60 are free
				case 61://DRAIN
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 62://SUMMON DEMON prepare
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_any_summons ()) {
						show_message_short_retainer ("You cannot use summoning abilities in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						set_safety_state ();
						abortbutton_showing = false;
						QA_script.execute_summondemon_spell (pl_acting_on_qa, level_on_qa);
						turncode.fightturn ();
					} else
						recalcactival = true;
					break;
				//case 63-65 are free
				case 66://ICE STORM prepare
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "areaimpact", 9 + level_on_qa / 2, "tiles_in_range", false, true, false);
					break;
				default:
					Debug.LogError("spell " + theqa_on_qa.skillspellnumber + " not expected in quickaction click");
					break;
				}
				if (recalcactival) { //the spell was not used, so the manacost that was subtracted is added back
					calculator.fight_playerdata[pl_acting_on_qa].playertimer = 0;
					players [pl_acting_on_qa].plsp = players [pl_acting_on_qa].plsp + manacost_on_qa;
				}
				update_playerdisplay (pl_acting_on_qa);//this will be done several times in case of several subtractions from the sp of player, but it does not matter.
				if (abortbutton_showing) {
					hide_all_but_AbortBtn_and_clickabletargets ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "" + theqa_on_qa.actionname; //setting name to the quickaction spell name
					//include the overclock in the manacost to subtract.
					if (ol_on_qa > 0 & spell_ref.spells_data [spellid_on_qa].is_this_a_damage_spell == true) {
						aborting_manacost = manacost_on_qa;
						aborting_timecost = overclock_timing_modifier (ol_on_qa) * calculator.what_is_spell_timecost (pl_acting_on_qa, spellid_on_qa) / 100;
						Debug.Log ("manacost for abort set to " + aborting_manacost + " due to overclock");
					} else {
						aborting_manacost = manacost_on_qa;
						aborting_timecost = calculator.what_is_spell_timecost (pl_acting_on_qa, spellid_on_qa);
					}
					playeraborting = pl_acting_on_qa;
					aborting_type = "spell";
					aborting_level = level_on_qa;
					aborting_skillspellnumber = spellid_on_qa;
				}

			}
		} else if (theqa_on_qa.actiontype.Equals ("cooldown")) {

			bool recalctimerval = false;
			skillid_on_qa = theqa_on_qa.skillspellnumber;
			if (players [pl_acting_on_qa].what_is_tracker (skillid_on_qa) < 1) {

				calculator.increase_playertimer_for_skilluse (pl_acting_on_qa, skillid_on_qa);
				//also record the skill use in their daily records.
				calculator.record_a_rechargeable_skilluse_in_skilldailytracker (pl_acting_on_qa, skillid_on_qa);

				set_safety_state ();
				abortbutton_showing = false;

				level_on_qa = skill_ref.max_skilllevel_at_prof (skillid_on_qa, players[pl_acting_on_qa].what_is_skill_prof (skillid_on_qa, true));

				switch (skillid_on_qa) {
				case 16://TAUNT skill cast
					//Check whether there is not already a taunting.
					if (calculator.fscalculator.no_allmon_fightspell_with_this_skillid_already (skillid_on_qa)) {
						QA_script.execute_taunt_skill (pl_acting_on_qa, level_on_qa,false);
						update_fightspelldisplay ();
						turncode.fightturn ();
					} else {
						set_abort_state ();
						show_message_short_retainer ("There is already an active Taunt effect.");
						recalctimerval = true;
					}
					break;
				case 20://HARDEN UP instant
					QA_script.execute_harden_up_skill (pl_acting_on_qa, level_on_qa,false);
					update_fightspelldisplay ();
					turncode.fightturn ();
					break;
				case 22://NIMBLE FEET
					set_abort_state ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "SPRINT DIRECTION";
					show_playertargets (true, pl_acting_on_qa, "teleport", 1, "shadow", true, true, false);
					break;
				case 26://SHIELD BASH
					//No trying without a shield
					set_abort_state ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "SHIELD BASH";
					if ((players [pl_acting_on_qa].can_I_shield_bash (true, false))) {
						//there needs to be a monster adjacent
						if (calculator.shortest_distance_to_any_monstersnexttoplayer (pl_acting_on_qa) == 1) {
							show_playertargets (true, pl_acting_on_qa, "normal", 1, "shield bash", false, true, false);
						} else {
							show_message_short_retainer ("There is no target in close range.");
							recalctimerval = true;
						}
					} else {
						show_message_short_retainer ("You are not equipped to do a shield bash.");
						recalctimerval = true;
					}
					break;
				case 27://SHOULDER BASH
					set_abort_state ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "SHOULDER BASH";
					//there needs to be a monster adjacent
					if (calculator.shortest_distance_to_any_monstersnexttoplayer (pl_acting_on_qa) == 1) {
						show_playertargets (true, pl_acting_on_qa, "normal", 1, "shoulder bash", false, true, false);
					} else {
						show_message_short_retainer ("There is no target in close range.");
						recalctimerval = true;
					}
					break;
				case 31:
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "foe", false, true, false);
					break;
				case 33://TANK STANCE
					QA_script.execute_tank_stance_skill (pl_acting_on_qa, level_on_qa, false);
					update_fightspelldisplay ();
					turncode.fightturn ();
					break;
				case 36://DUAL WIELD instant and directly calling the effect
					if (players [pl_acting_on_qa].can_I_execute_weapon_swap ().Equals ("yes")) {
						QA_script.execute_weaponswap_skill (pl_acting_on_qa, level_on_qa, false);
						update_fightspelldisplay ();
						turncode.fightturn ();
					} else {
						set_abort_state ();
						recalctimerval = true;//since there was no effect at all.
						if (!players [pl_acting_on_qa].playerequipmenttracker [3].Equals ("filled"))
							show_message_short_retainer ("You cannot swap weapons, you are unarmed.");
						else if (!players [pl_acting_on_qa].playerequipmenttracker [5].Equals ("filled"))
							show_message_short_retainer ("You cannot swap weapons, you have no second weapon readied in your offhand slot.");
						else if (players [pl_acting_on_qa].playerequipment [5].item_class.Equals ("shield"))
							show_message_short_retainer ("You cannot swap weapons, you have a shield readied in your offhand slot.");
						else if (players [pl_acting_on_qa].playerequipment [5].item_class.Equals ("offhand"))
							show_message_short_retainer ("You cannot swap weapons, you have an offhand item readied in your offhand slot.");
						else
							show_message_short_retainer ("You cannot swap your current weapon.");
					}
					break;
				case 44://WIDE SHOT
					if (!players [pl_acting_on_qa].do_I_carry_ranged_weapon ()) {
						set_abort_state ();
						show_message_short_retainer ("You are not using a bow or sling, which is required for this skill to work.");
						recalctimerval = true;
					} else if (players [pl_acting_on_qa].do_I_carry_ranged_weapon () == true && players [pl_acting_on_qa].do_I_carry_a_real_bow () == true) {
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "areaimpact", players [pl_acting_on_qa].plattackrange - 2, "tiles_in_range", false, true, false);//makes the buttons show
					} else {
						set_abort_state ();
						show_message_short_retainer ("You are not using a bow or sling, which is required for this skill to work. No boomerangs or crossbows.");
						recalctimerval = true;
					}
					break;
				case 49://KNIGHTS BASH
					if (players [pl_acting_on_qa].do_I_carry_ranged_weapon () == true && calculator.shortest_distance_to_any_monstersnexttoplayer (pl_acting_on_qa) < 2) {
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "normal", 1, "point blank", true, true, false);
					} else {
						set_abort_state ();
						show_message_short_retainer ("You have no ranged weapon and adjacent enemy.");
						recalctimerval = true;
					}
					break;
				case 67://MINOR UNDEAD
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_any_summons ()) {
						show_message_short_retainer ("You cannot use summoning abilities in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						QA_script.execute_minor_undead_skill (pl_acting_on_qa, level_on_qa, false);
						turncode.fightturn ();
					} else {
						set_abort_state ();
						recalctimerval = true;
					}
					break;
				default: 
					Debug.LogError ("skill " + theqa_on_qa.skillspellnumber + " not expected in quickaction click");
					break;
				}
				if (abortbutton_showing) {
					hide_all_but_AbortBtn_and_clickabletargets ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "" + theqa_on_qa.actionname; //setting name to the quickaction skill name
					aborting_manacost = 0;
					aborting_timecost = calculator.what_is_skill_timecost (pl_acting_on_qa, skillid_on_qa);
					playeraborting = pl_acting_on_qa;
					aborting_type = "cooldown";
					aborting_level = level_on_qa;
					aborting_skillspellnumber = skillid_on_qa;
				}

				if (recalctimerval) {
					abort_Btn_clicked ();
				}
			}
		} else if (theqa_on_qa.actiontype.Equals ("daily")) {
			skillid_on_qa = theqa_on_qa.skillspellnumber;
			bool recalctimerval = false;

			set_safety_state ();
			abortbutton_showing = false;
			if (players [pl_acting_on_qa].what_is_tracker (skillid_on_qa) > 0) { 
				calculator.increase_playertimer_for_skilluse (pl_acting_on_qa, skillid_on_qa);
				players [pl_acting_on_qa].add_to_tracker (skillid_on_qa, -1);
				int dailylevel = skill_ref.max_skilllevel_at_prof (skillid_on_qa, players[pl_acting_on_qa].what_is_skill_prof (skillid_on_qa, true));

				switch (skillid_on_qa) {
				case 12://Rage
					//there must not be an active rage for this player...
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, false)) {
						QA_script.execute_rage_skill (pl_acting_on_qa, dailylevel,false);
						update_fightspelldisplay ();
						turncode.fightturn ();
					} else {
						set_abort_state ();
						show_message_short_retainer ("There is already a Rage effect active.");
						recalctimerval = true;
					}
					break;
				case 13://defatk
					set_abort_state ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "DETERMINED ATTACK";
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, false)) {
						//what foe do we have around?
						if (anyone_attackable ()) {
							QA_script.execute_determination_skill (pl_acting_on_qa, dailylevel,false);
							update_fightspelldisplay ();
							turncode.fightturn ();
						} else {
							show_message_short_retainer ("There is no target to use a Determination boost on.");
							recalctimerval = true;
						}
					} else {
						show_message_short_retainer ("There is already a Determination boost active.");
						recalctimerval = true;
					}
					break;
				case 14://SHADOW JUMP - no action, only range
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "teleport", dailylevel + 4, "shadow", true, true, false);
					break;
				case 17://DIVINE FAVOUR
					QA_script.execute_divine_favour_skill (pl_acting_on_qa, dailylevel,false);
					update_fightspelldisplay ();
					turncode.fightturn ();
					break;
				case 18://EXORCISE SPIRIT which can get blocked.
					set_abort_state ();

					Debug.Log ("about to show exorcise targets with range of " + (2 + dailylevel / 3));
					show_playertargets (true, pl_acting_on_qa, "normal", 2 + dailylevel / 3, "exorcise", true, true, false);

					break;
				case 19://REPULSION damage skill
					if (calculator.shortest_distance_to_any_monstersnexttoplayer (pl_acting_on_qa) < 2) {
						bool wasanEarthquakeKill = QA_script.execute_repulsion_skill (pl_acting_on_qa, dailylevel,false);
						update_fightspelldisplay ();
						if (!wasanEarthquakeKill)
							turncode.fightturn ();
						else {
							fightoutcome = "victory";
							declare_victory ();
							return;
						}
					} else {
						set_abort_state ();
						show_message_short_retainer ("There is no enemy adjacent to you.");
						recalctimerval = true;
					}
					break;
				case 21://DARK CHANNELING - only if not at full mana
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_players_mana ()) {
						set_abort_state ();
						show_message_short_retainer ("You cannot gain mana in this challenge.");
						recalctimerval = true;
						still_ok_on_qa = false;
					}
					if (players [pl_acting_on_qa].plsp < players [pl_acting_on_qa].plspmax & still_ok_on_qa == true) {
						QA_script.execute_dark_channeling_skill (pl_acting_on_qa, dailylevel,false);
						update_fightspelldisplay ();
						turncode.fightturn ();
					} else if (still_ok_on_qa) {
						set_abort_state ();
						show_message_short_retainer ("You already have full mana.");
						recalctimerval = true;
					}
					break;
				case 25://HOLY CHANT this cannot get buffed twice by one player. When one is active, you cannot add another one
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, true)) {
						QA_script.execute_holychant_skill (pl_acting_on_qa, dailylevel,false);
						update_fightspelldisplay ();
						turncode.fightturn ();
					} else {
						set_abort_state ();
						show_message_short_retainer ("This player still has a holy chant active.");
						recalctimerval = true;
					}
					break;
				case 28://DUELING TECHNIQUE
					set_abort_state ();

					bool duelexists = false;
					for (int i = 0; i < 6; i++) {
						if ((i != pl_acting_on_qa) & calculator.distance_pl_to_pl (pl_acting_on_qa, i) == 1 & calculator.fight_playerdata [i].status.Equals ("alive"))
							duelexists = true;
					}
					if (duelexists) {
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "help", 1, "friend", false, true, true);//makes the player portraits show and not the monsters
					} else {
						show_message_short_retainer ("No player close.");
						recalctimerval = true;
					}
					break;
				case 41://FLAMING ARROWS energize the ammunition
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, false)) {
						int preselectedweaponid = players [pl_acting_on_qa].platwillaction_weaponid;
						if (preselectedweaponid == -1) {
							set_abort_state ();
							show_message_short_retainer ("You cannot use flame arrow skill without a ranged weapon. You are unarmed at present.");
							recalctimerval = true;
						} else if (players [pl_acting_on_qa].do_I_carry_ranged_weapon ()) {
							QA_script.execute_flamearrows_skill (pl_acting_on_qa, dailylevel,false);
							update_fightspelldisplay ();
							turncode.fightturn ();
						} else {
							set_abort_state ();
							show_message_short_retainer ("You cannot use flame arrow skill without a ranged weapon. You are holding a melee weapon.");
							recalctimerval = true;
						}
					} else {
						set_abort_state ();
						show_message_short_retainer ("You have already put your ammunition on fire.");
						recalctimerval = true;
					}
					break;
				case 42://BACK STAB DAILY (usage condition: there is a flanked monster adjacent to the player)
					if (calculator.flanked_monstertargets_next_to_player (pl_acting_on_qa) > 0 && players [pl_acting_on_qa].do_I_carry_ranged_weapon () == false) {
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "normal", 1, "flanked", true, true, false);
					} else if (players [pl_acting_on_qa].do_I_carry_ranged_weapon () == true) {
						set_abort_state ();
						show_message_short_retainer ("You can only backstab with a melee attack.  You are carrying a ranged weapon.");
						recalctimerval = true;
					} else {
						set_abort_state ();
						show_message_short_retainer ("You have no flanked targets adjacent to you. You can only backstab targets that are distracted by other players being adjacent to them.");
						recalctimerval = true;
					}
					break;
				case 43://SPIRIT ARROWS make the ammunition magical
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, false)) {
						int preselectedweaponid = players [pl_acting_on_qa].platwillaction_weaponid;
						if (preselectedweaponid == -1) {
							set_abort_state ();
							show_message_short_retainer ("You cannot use spirit arrow skill without a ranged weapon. You are unarmed at present.");
							recalctimerval = true;
						} else if (players [pl_acting_on_qa].do_I_carry_ranged_weapon ()) {
							QA_script.execute_spiritarrows_skill (pl_acting_on_qa, dailylevel, false);
							update_fightspelldisplay ();
							turncode.fightturn ();
						} else {
							set_abort_state ();
							show_message_short_retainer ("You cannot use spirit arrow skill without a ranged weapon. You are holding a melee weapon.");
							recalctimerval = true;
						}
					} else {
						set_abort_state ();
						show_message_short_retainer ("You have already invoked the elven spirits to boost your ranged attacks.");
						recalctimerval = true;
					}

					break;
				case 45://DECOY
					if (calculator.free_neighbor_tiles_player (pl_acting_on_qa).Count == 0) {
						set_abort_state ();
						show_message_short_retainer ("You have no adjacent space free to place a decoy.");
						recalctimerval = true;
					} else {					
						set_abort_state ();
						ChooseTargetTypeText.GetComponent<Text> ().text = "DECOY DIRECTION";
						show_playertargets (true, pl_acting_on_qa, "decoy", 1, "N/A", true, true, false);
					}
					break;
				case 48://KNIGHTS made with only melee target choice
					if (calculator.monstersnexttoplayer (pl_acting_on_qa) > 0) {						
						set_abort_state ();
						show_playertargets (true, pl_acting_on_qa, "normal", 1, "knights grip", true, true, false);
					} else {
						set_abort_state ();
						show_message_short_retainer ("You have no adjacent targets available to you.");
						recalctimerval = true;
					}
					break;
				case 50://CURSE which can get blocked.  YOU CAN CURSE YOURSELF.
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "normal", 99, "curse", true, true, false);
					break;
				case 52://INSPIRATION
					set_abort_state ();
					show_playertargets (true, pl_acting_on_qa, "help", 99, "any player", false, true, true);
					break;
				case 53://SMALL ALLY: the nearby pets can appear
					if (!this_is_MIN_based_specialarena) {
						QA_script.execute_nature_ally_skill (pl_acting_on_qa, dailylevel,false);
						turncode.fightturn ();
					} else {
						set_abort_state ();
						show_message_short_retainer ("Your nature allies cannot reach you in an arena.");
						recalctimerval = true;
					}
					break;
				case 54://DRAGON
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_any_summons ()) {
						show_message_short_retainer ("You cannot use summoning abilities in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						QA_script.execute_summon_dragon_skill (pl_acting_on_qa, dailylevel,false);
						turncode.fightturn ();
					} else {
						set_abort_state ();
						recalctimerval = true;
					}
					break;
				case 35://DAILY SPELLCASTING WITH MANA OVERCLOCK
					set_abort_state ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "CASTING WITH MANA OVERCLOCK";
					//req. 1: the mage cannot be overclocked.
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, false)) {
						//req. 2: the mage has  at least 1 spell available in the active damage spell overclock list.
						if (any_QAdamagespell_castable_with_overclock_cost (pl_acting_on_qa, dailylevel)) {
							QA_script.execute_overclock_skill (pl_acting_on_qa, dailylevel,false);
							update_fightspelldisplay ();
							update_quickactiondisplay (pl_acting_on_qa);
							turncode.fightturn ();
						} else {
							show_message_short_retainer ("You would not have enough mana for the increased mana cost of any of your damage spells in overclocked form.");
							recalctimerval = true;
						}
					} else {
						show_message_short_retainer ("There is already an overclock charge active.");
						recalctimerval = true;
					}

					break;
				case 38://Poison boost: which can be used on melee or on bow.
					if (calculator.fscalculator.no_fightspell_with_this_skillid_already (pl_acting_on_qa, skillid_on_qa, false)) {
						int preselectedweaponid = players [pl_acting_on_qa].platwillaction_weaponid;
						if (preselectedweaponid == -1) {
							set_abort_state ();
							show_message_short_retainer ("You cannot use poison in unarmed combat.");
							recalctimerval = true;
						} else {
							QA_script.execute_poisonboost_skill (pl_acting_on_qa, dailylevel, false);
							update_fightspelldisplay ();
							turncode.fightturn ();
						}
					} else {
						set_abort_state ();
						show_message_short_retainer ("You have already poisoned your weapon.");
						recalctimerval = true;
					}
					break;
				case 68://MAJOR UNDEAD skill cast
					//now check for challenge, arena specific spells whether they have been blocked in the challenge rules for this spell activation.
					still_ok_on_qa = true;
					if (this_is_MIN_based_specialarena && arenaMgr.is_the_arenafight_without_any_summons ()) {
						show_message_short_retainer ("You cannot use summoning abilities in this challenge.");
						still_ok_on_qa = false;
					}
					if (still_ok_on_qa) {
						QA_script.execute_major_undead_skill (pl_acting_on_qa, dailylevel,false);
						turncode.fightturn ();
					} else {
						set_abort_state ();
						recalctimerval = true;
					}
					break;

				default:
					Debug.LogError ("skill " + theqa_on_qa.skillspellnumber + " not expected in quickaction click");
					break;
				}


				if (abortbutton_showing) {
					hide_all_but_AbortBtn_and_clickabletargets ();
					ChooseTargetTypeText.GetComponent<Text> ().text = "" + theqa_on_qa.actionname; //setting name to the quickaction skill name
					aborting_manacost = 0;
					aborting_timecost =  calculator.what_is_skill_timecost (pl_acting_on_qa, skillid_on_qa);
					playeraborting = pl_acting_on_qa;
					aborting_type = "daily";
					aborting_level = dailylevel;
					aborting_skillspellnumber = skillid_on_qa;
				}
				if (recalctimerval) {
					abort_Btn_clicked (); //this aborts the skill and also the reserves that had been used.
				}

			}else {
				SceneMgr.GetComponent<SceneManagement> ().slow_change_key_state ("fightturn view");
			}
		} else {//something must have gone wrong.
			Debug.LogError("invalvid quickaction type clicked: " + theqa_on_qa.actiontype);
		}

	} //what happens on all skill/spell Quickaction clicks

	#endregion
}
