/*
 * Runs the map-side rest menu, the repeating rest loop, rest interruption by nearby monster
 * groups, fight setup and travel through teleport points. Most actions finish across several
 * calls: they set going_through_timed_sequence, sequencetrigger and a sequence_instructions
 * string, and the named step runs once the trigger time passes. For resting, RestBtn_clicked
 * builds six option buttons and a matching availability list, RestNowBtn_clicked starts the loop,
 * and each resting tick re-arms itself until its goal is met, a monster group is detected, or a
 * fight starts. Fields such as rest_option_selected, restcounter and the fight lists carry state
 * between these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {

public void RestBtn_clicked(){
  if(DM.GetComponent<SaveLoadScript>().force_memory_collection){clean_memory();}
  // An open status for quest 60 blocks resting: only a popup is shown and none of the rest panel
  // state below is touched.
  if(party.what_is_queststatus(60).Equals("open")){
     SceneMgr.GetComponent<PopupManager>().popup_MapMood("You don't seem to have a body, no stats, no health, no hope? You don't know what resting would achieve...",false,string.Empty);
  }else{
    SceneMgr.GetComponent<SceneManagement>().change_key_state("rest options");
  clear_pathfinding_variables();
  in_rest_mode=false;
  RestingPanel.SetActive(true); Music_mgr.play_UIbeep_sound();
  MapBtn.SetActive(false);
  RestingProgressPanel.SetActive(false);
  RestingChoicePanel.SetActive(true);
  // Starts with no selection; the outdoor and indoor blocks below both pick option 0 before
  // anything else runs.
  rest_option_selected=-1;
  someonelefttorecoverHP_rbc=false; someonelefttorecoverSP_rbc=false; SP_restricted_rbc=false;
  // Rebuilt on each opening so that index i describes button i: 0 time-based, 1 HP, 2 SP, 3 both,
  // 4 and 5 fixed turn counts, giving six entries in total.
  options_available_rbc=new List<bool>();
  for(int i=0;i<6;i++){
	// Members with plhp of 0 or less are skipped, so their missing HP or SP never makes a recovery
	// option available.
	if(players[i].plhp>0){
		hp_rbc=players[i].plhp; sp_rbc=players[i].plsp; hpmax_rbc=players[i].plhpmax; spmax_rbc=players[i].plspmax;
		if(hp_rbc<hpmax_rbc){someonelefttorecoverHP_rbc=true;}
		// SP counts as recoverable only if the map regenerates mana or this member can overcome
		// the block. Example: no map regen, member at 3 of 10 SP who cannot overcome it, so
		// SP_restricted_rbc is set instead; that flag only changes the label of option 2.
		if(sp_rbc<spmax_rbc & (themap.map_allows_for_sp_regen ||
                               players[i].can_this_player_overcome_manarecoveryblock())){someonelefttorecoverSP_rbc=true;}
		else{if(sp_rbc<spmax_rbc & (!themap.map_allows_for_sp_regen & !players[i].can_this_player_overcome_manarecoveryblock())){SP_restricted_rbc=true;}}
	}
  }
  // Resets all six buttons to clickable, with no tick and no cross, before each option is marked
  // below.
  for(int i=0; i<6; i++){
	  RestChoiceBtns[i].SetActive(true);
	  RestChoiceTickmarks[i].SetActive(false);
	  RestChoiceRedCrosses[i].SetActive(false);
  }  
  if(themap.is_this_outdoor_map){
   rest_option_selected=0;
   options_available_rbc.Add(true);
   RestChoiceTexts[0].GetComponent<Text>().text="REST UNTIL SUNRISE";
   RestChoiceBtns[0].SetActive(false);                        	    	   RestChoiceTickmarks[0].SetActive(true);
  }else{
   rest_option_selected=0;
   options_available_rbc.Add(true);
   RestChoiceTexts[0].GetComponent<Text>().text="WAIT FOR DAILY SKILL RESET";
   RestChoiceBtns[0].SetActive(false);                        RestChoiceTickmarks[0].SetActive(true);
  }
  
  // Unavailable options have their button hidden and a red cross shown, so they cannot be chosen.
  if(someonelefttorecoverHP_rbc){ 
   options_available_rbc.Add(true);
   RestChoiceTexts[1].GetComponent<Text>().text="REST UNTIL HEALED";
   if(rest_option_selected==-1){rest_option_selected=1;
    RestChoiceBtns[1].SetActive(false);
                        RestChoiceTickmarks[1].SetActive(true);
    }  
  }else{
   options_available_rbc.Add(false);
   RestChoiceTexts[1].GetComponent<Text>().text="EVERYONE IS HEALED";
   RestChoiceRedCrosses[1].SetActive(true);
   RestChoiceBtns[1].SetActive(false);      
  }
  
  if(someonelefttorecoverSP_rbc){
   options_available_rbc.Add(true);
   RestChoiceTexts[2].GetComponent<Text>().text="REST UNTIL MANA REFILLED";  
   if(rest_option_selected==-1){rest_option_selected=2;
    RestChoiceBtns[2].SetActive(false);
                        RestChoiceTickmarks[2].SetActive(true);
    }    
  }else {
  if(SP_restricted_rbc){
   options_available_rbc.Add(false);
  RestChoiceTexts[2].GetComponent<Text>().text="MANA CAN'T RECHARGE HERE";	
   RestChoiceRedCrosses[2].SetActive(true);
  RestChoiceBtns[2].SetActive(false);    
  }else{
   options_available_rbc.Add(false);
   RestChoiceTexts[2].GetComponent<Text>().text="MANA IS FULL";
   RestChoiceRedCrosses[2].SetActive(true);
   RestChoiceBtns[2].SetActive(false);   
  }
  }
  // BOTH is offered if either HP or SP can still recover; resting then stops only once neither
  // can.
  if(someonelefttorecoverHP_rbc || someonelefttorecoverSP_rbc){
   options_available_rbc.Add(true);
   RestChoiceTexts[3].GetComponent<Text>().text="BOTH";
  }else{
   options_available_rbc.Add(false);
   RestChoiceTexts[3].GetComponent<Text>().text="BOTH";
   RestChoiceRedCrosses[3].SetActive(true);
   RestChoiceBtns[3].SetActive(false);
  }
  
  
  // The 15-turn and 60-turn options (indices 4 and 5) are added as available in every case.
  options_available_rbc.Add(true);
  
  options_available_rbc.Add(true);
  if(rest_option_selected==-1){
   rest_option_selected=4;
    RestChoiceBtns[4].SetActive(false);
    RestChoiceTickmarks[4].SetActive(true);
  }   
  
  // Concatenating string.Empty turns a null setting into an empty string, so Equals runs on a
  // non-null value; any value other than previous or sphp keeps option 0.
  preference_rbc=DM.GetComponent<SaveLoadScript>().chosen_rest_option+string.Empty;
  if(preference_rbc.Equals("previous")){
	  // The remembered option is used only if it lies inside the six-entry list and is still
	  // available. Example: last id 1 but everyone is healed, so entry 1 is false and option 0
	  // stays selected.
	  if(options_available_rbc.Count>party.last_used_rest_option_id){
		if(options_available_rbc[party.last_used_rest_option_id]){  
		   RestChoiceBtns[rest_option_selected].SetActive(true);
		   RestChoiceTickmarks[rest_option_selected].SetActive(false);
		   rest_option_selected=party.last_used_rest_option_id; 
		   RestChoiceBtns[rest_option_selected].SetActive(false);
		   RestChoiceTickmarks[rest_option_selected].SetActive(true);
		}
	  }else{
		 Debug.LogError("invalid last used rest option id: "+party.last_used_rest_option_id); 
	  }
  }else{
  if(preference_rbc.Equals("sphp")){
	// The current pick is unmarked first, then the preference order is 3, 1, 2; if none of those
	// is available, the old pick is simply marked again.
	RestChoiceBtns[rest_option_selected].SetActive(true);
    RestChoiceTickmarks[rest_option_selected].SetActive(false);
    if(options_available_rbc[3]){rest_option_selected=3;}else{if(options_available_rbc[1]){rest_option_selected=1;}else{if(options_available_rbc[2]){rest_option_selected=2;}}}  
    RestChoiceBtns[rest_option_selected].SetActive(false);
    RestChoiceTickmarks[rest_option_selected].SetActive(true);    
  }  
  }
  
   // Seconds between resting ticks; RestNowBtn_clicked and each tick schedule the next tick this
   // far ahead.
   restdelay=.045f;
   }
}


public void RestNowBtn_clicked(){
   // restcounter counts ticks in this rest; options 4 and 5 end by comparing against it.
   restcounter=0;
   RestingProgressPanel.SetActive(true);
   in_rest_mode=true;
   Music_mgr.play_UIbeep_sound();
   RestingProgressLabel.GetComponent<Text>().text="RESTING\n";
  // Stored before the rest starts so the previous preference can select it when the menu next
  // opens.
  party.last_used_rest_option_id = rest_option_selected;
   switch(rest_option_selected){
	   case(0):if(themap.is_this_outdoor_map){RestingGoalLabel.GetComponent<Text>().text="UNTIL\nMORNING";}else{RestingGoalLabel.GetComponent<Text>().text="UNTIL\nSKILL RESET";} break;
	   case(1):RestingGoalLabel.GetComponent<Text>().text="UNTIL\nHEALED"; break;
	   case(2):RestingGoalLabel.GetComponent<Text>().text="UNTIL\nFULL MANA"; break;
	   case(3):RestingGoalLabel.GetComponent<Text>().text="UNTIL\nFULLY RECOVERED"; break;
	   // Resting stops on the tick where restcounter exceeds 15, so the passive action runs on
	   // ticks 1 to 15.
	   case(4):RestingGoalLabel.GetComponent<Text>().text="FOR 15\nTURNS"; break;
	   case(5):RestingGoalLabel.GetComponent<Text>().text="FOR 60\nTURNS"; break;
   }

   // Schedules the first tick; each resting call schedules the following one itself.
   going_through_timed_sequence=true; sequencetrigger=Time.time+restdelay; sequence_instructions="resting";
   SceneMgr.GetComponent<SceneManagement>().slow_change_key_state("resting");
   MapBtn.SetActive(false);
   RestingChoicePanel.SetActive(false);	
}

public void RestChoice_clicked(int choice){
    Music_mgr.play_UIbeep_sound();
    // The old pick is unmarked only if it is a valid index; after stop_rest it is -1, which is
    // logged instead. The choice argument must be 0 to 5.
    if(rest_option_selected>-1 & RestChoiceBtns.Count>rest_option_selected){
				RestChoiceBtns[rest_option_selected].SetActive(true);
                RestChoiceTickmarks[rest_option_selected].SetActive(false);
		}else{
            Debug.LogError("rest_option_selected "+rest_option_selected+" was not defined");
		}
                        RestChoiceBtns[choice].SetActive(false);
                        RestChoiceTickmarks[choice].SetActive(true);
						rest_option_selected=choice;
}


private int calculate_perception_fluctuationoutcome(int partyskill, bool add_wizard_eyespell){
      // Four draws of 0 to 9 plus a bonus of 0 to 14 (a draw of 1 to 99, minus 85, floored at 0)
      // give a percentage from 70 to 120.
      skillperc_cpf=70+Random.Range(0,10)+Random.Range(0,10)+Random.Range(0,10)+Random.Range(0,10)+Mathf.Max(0,Random.Range(1,100)-85);
      // Integer scaling, for example skill 50 at 88 percent gives 4400 / 100 = 44.
      skillroll_cpf=(partyskill*skillperc_cpf)/100;
  // An active wizard eye spell adds its strength after the scaling.
  if(party.wizardeyespellduration>0){skillroll_cpf+=party.wizardeyespellstrength;}
  return skillroll_cpf;  
}

private void resting(){
	restcounter++;
	// Picks a header_r entry from 0 to 9 that advances every 3 ticks and repeats every 30.
	// Example: tick 7 gives 2, tick 31 gives 0; header_r needs at least ten entries.
	fullstops_r=(restcounter%30)/3;
	RestingProgressLabel.GetComponent<Text>().text="RESTING\n"+header_r[fullstops_r];
	// Same recovery test as the menu, recomputed each tick because the passive action changes HP
	// and SP.
	someonelefttorecoverHP_r=false; someonelefttorecoverSP_r=false;
	for(int i=0;i<6;i++){
		if(players[i].plhp>0){
			hp_r=players[i].plhp; sp_r=players[i].plsp; hpmax_r=players[i].plhpmax; spmax_r=players[i].plspmax;
			if(hp_r<hpmax_r){someonelefttorecoverHP_r=true;}
			if(sp_r<spmax_r & (themap.map_allows_for_sp_regen ||
                               players[i].can_this_player_overcome_manarecoveryblock())){someonelefttorecoverSP_r=true;}
		}
	}

    breakitoff_r=false; danger_r=false;
	if(rest_option_selected==0){
	   // & binds tighter than ||, so the target is game time modulo 280 at 267 outdoors or 141
	   // indoors. Adding 1 moves time past the target, so a new rest started at once is not ended
	   // on its first tick, which checks before any passive action.
	   if(party.totalgametime%280==267 & themap.is_this_outdoor_map || party.totalgametime%280==141 & !themap.is_this_outdoor_map){breakitoff_r=true; party.totalgametime+=1;}
	}else{
	   if(rest_option_selected==1){
          if(!someonelefttorecoverHP_r){breakitoff_r=true;}     		   
	   }else{
		   if(rest_option_selected==2){
             if(!someonelefttorecoverSP_r){breakitoff_r=true;}			   
		   }else{
			   if(rest_option_selected==3){
                 if(!someonelefttorecoverHP_r & !someonelefttorecoverSP_r){breakitoff_r=true;}  			   
			   }else{
				   if(rest_option_selected==4){
					 if(restcounter>15){breakitoff_r=true;}  	        			   
				   }else{
					   if(rest_option_selected==5){
						 if(restcounter>60){breakitoff_r=true;}  	        			   
					   }
				   }

			   }
		   }
	   }
	}
//interrupt
Int2 closestmontype=closest_monstergroup();
// Only groups within Manhattan distance 4 can interrupt; with no groups, the distance stays 99 and
// this is skipped.
if(closestmontype.y<5){
	pskill_r=party.partyskill_highestpl_and_aggregate_rating(10);
	partyskill_r=1*pskill_r.y;
	mgrouptype_index_r=mon_ref.give_monstergrouptype_index(party.mgrTypename[closestmontype.x]); 
	detect_complexity_r=mon_ref.monstergroups[mgrouptype_index_r].quietness;
	difficulty=DM.GetComponent<SaveLoadScript>().what_is_difficulty();
	// Difficulty scales how hard the group is to notice. Example: quietness 60 at difficulty 0
	// gives 60 * 79 / 100 = 47, and at difficulty 3 the factor is 100, so it stays 60.
	diff_setting_Factor_r=79+7*difficulty;
	detect_complexity_r=(detect_complexity_r*diff_setting_Factor_r)/100;
	skillroll_r=calculate_perception_fluctuationoutcome(partyskill_r, true); 
	// A floor of 5 keeps a zero skill from making detection impossible.
	skillroll_r = Mathf.Max(skillroll_r,5); 
	int rr;
	for(rr=0;rr<4;rr++){
	// Each of four draws has a 9 in 100 chance (values 91 to 99) to multiply the roll by 1.5 with
	// integer division, so 44 becomes 66.
	if(Random.Range(0,100)>90){skillroll_r=(skillroll_r*6)/4;}
	}
  // Noticing the group ends the rest with a warning, and this tick's passive action does not run.
  if(skillroll_r>detect_complexity_r){
    breakitoff_r=true; danger_r=true; party.check_for_skillgain_in_combined_skilluse(10,difficulty);
  }
}
    // The cap of 10000 ticks ends any rest whose goal is never reached.
    if(restcounter>10000 || breakitoff_r){
		if(danger_r){rest_stopped_monstersnear();}else{stop_rest();}
	}else{
   if(DM.GetComponent<SaveLoadScript>().known_areas_shaded){clear_visibility_overrides(); update_visibility(1);}
    playerpassiveactionoutcome();
	// If the passive action left fights nonzero, resting ends and fight setup starts instead of
	// another tick being scheduled.
	if(fights>0){stop_rest(); prepare_for_fight();}else{
	going_through_timed_sequence=true; sequencetrigger=Time.time+restdelay; sequence_instructions="resting";
	}
	}
}


private void prepare_for_fight(){
  if(DM.GetComponent<SaveLoadScript>().force_memory_collection){clean_memory();}
  // On maps where encounters teleport, no fight is announced; the party is moved after a longer
  // 2.2-second delay, and music keeps playing.
  if(!themap.do_encounters_just_teleport){
	accepting_mainBtn_clicks = false;
  SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
  Music_mgr.stop_music();
  	clear_pathfinding_variables();
	clear_crosshair();
	MapBtn.SetActive(false);
  going_through_timed_sequence=true;
  sequencetrigger=Time.time+0.20f;
  sequence_instructions="announce_fight";
	} else {
 accepting_mainBtn_clicks = false;
 SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
  	clear_pathfinding_variables();
	clear_crosshair();
  going_through_timed_sequence=true;
  sequencetrigger=Time.time+2.20f;
  sequence_instructions="perform_chaosteleport";
  LoadingPopupPanel.SetActive(false);
  // The string.Empty prefix turns a null teleport_message into an empty popup text.
  SceneMgr.GetComponent<PopupManager>().popup_MapMood(string.Empty+themap.teleport_message,false,string.Empty);
  Music_mgr.play_spell_sound("lightning");
  Music_mgr.play_spell_sound("teleport");
	}
	
}

private void execute_chaosteleport(){
	 SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
      // Moves the party to the map's fixed teleport tile and drops its monster groups before
      // reloading the current map.
      party.posx=themap.where_to_teleport.x;
   party.posy=themap.where_to_teleport.y;
   clearmonstergroups();
   enter_tilemap_as_load(party.currentmap,party.posx,party.posy,true,false);
}

public void display_death_message(){
 MessageText.GetComponent<Text>().text="You awaken to Parnosz' voice.";
 // The message stays for 1 unit of counter_till_message_cleared, against 9 for the rest messages
 // below.
 counter_till_message_cleared=1;
}
private void rest_stopped_monstersnear(){
 MessageText.GetComponent<Text>().text="You hear enemies nearby!";
 counter_till_message_cleared=9;	
 stop_rest();
}
private void stop_rest(){
	in_rest_mode=false;
 // Resetting to -1 is why RestChoice_clicked logs an error if it is called before the menu is
 // rebuilt.
 rest_option_selected=-1;
RestingPanel.SetActive(false);
check_for_actionable_tiles(false);
}


public void RestAborted_clicked(){
		MessageText.GetComponent<Text>().text = "You break off your rest.";
		counter_till_message_cleared= 9;
		stop_rest();
}
 

/// <summary>
/// Returns the nearest group's index in x and its Manhattan distance in y, read from the parallel
/// lists mgrposx and mgrposy.
/// </summary>
private Int2 closest_monstergroup(){
Int2 minmgrs;
minmgrs=new Int2(-1,99);
 int allmgrs=party.mgrposx.Count;
   for(int i=0;i<allmgrs;i++){
         int mdist=Mathf.Abs(party.posx-party.mgrposx[i])+Mathf.Abs(party.posy-party.mgrposy[i]);
   // The strict comparison keeps the earliest group on ties and ignores any group 99 or more tiles
   // away.
   if(mdist<minmgrs.y){
     minmgrs.y=mdist; minmgrs.x=i;
   }
   }
   return minmgrs;	
} 


       
private void execute_teleporting_command(){
	 SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
LoadingPopupPanel.SetActive(false);
// sequence_detail is 1 only when TeleportBtn_clicked targeted a different map, so only then is the
// last flag true.
enter_tilemap(party.currentmap,party.posx,party.posy,(sequence_detail==1),false);
}


public void TeleportBtn_clicked(){
if(accepting_mainBtn_clicks==true){
 SceneMgr.GetComponent<SceneManagement>().change_key_active("enter or leave",false);
  // A teleport point with this cinematic name hands control to a scene change and skips the normal
  // map entry.
  if(themap.teleportpoints[affected_teleportpoint_index].commence_cinematic.Equals("Wortasarrival")){
  Music_mgr.play_spell_sound("teleport"); 
  SceneMgr.GetComponent<SceneManagement>().go_to_Wortasarrival();
    }else{
 enter_map_instructions="normal";
   accepting_mainBtn_clicks=false;
   SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
   LoadingPopupPanel.SetActive(true);
   LoadingPopupHintLabel.GetComponent<Text>().text=string.Empty+Wiki_mgr.give_random_hint();
   clear_all_walkbuttons();
   // Leaving is recorded before party.currentmap changes, so it refers to the map being left.
   if(map_ref.map_data[party.currentmap].am_I_a_multispawned_map){party.record_multientry_leaving_as_last_visit(party.currentmap);}
   if(themap.teleportpoints[affected_teleportpoint_index].targetmap==party.currentmap){
     sequence_detail=0;
     party.posx=themap.teleportpoints[affected_teleportpoint_index].targetx;
     party.posy=themap.teleportpoints[affected_teleportpoint_index].targety;
     // Same-map moves autosave when enabled, except inside map id 58; saving waits 0.1 seconds,
     // while teleporting directly waits 0.05.
     if(DM.GetComponent<SaveLoadScript>().autosave_eachmap & party.currentmap!=58){SavingPopupPanel.SetActive(true); SavingPopupHintLabel.GetComponent<Text>().text=string.Empty+Wiki_mgr.give_random_hint(); 
	    going_through_timed_sequence=true; sequencetrigger=Time.time+0.1f; sequence_instructions="saving_then_mapchange"; 
	   }else{ 
		if(party.currentmap==58){ Debug.Log("stopped autosave inside map 58");}
	     going_through_timed_sequence=true; sequencetrigger=Time.time+0.05f; sequence_instructions="teleporting"; 		   
	   }
   }else{
	  newmapid_tbc=themap.teleportpoints[affected_teleportpoint_index].targetmap; sequence_detail=1;
      // Monster groups of the old map are cleared before any map change.
      clearmonstergroups();
	  if(!map_ref.is_this_map_a_random_one(newmapid_tbc)){
   party.posx=themap.teleportpoints[affected_teleportpoint_index].targetx;
     party.posy=themap.teleportpoints[affected_teleportpoint_index].targety;
	  party.currentmap=newmapid_tbc; 
      if(DM.GetComponent<SaveLoadScript>().autosave_eachmap==true){SavingPopupPanel.SetActive(true); SavingPopupHintLabel.GetComponent<Text>().text=string.Empty+Wiki_mgr.give_random_hint();
	    going_through_timed_sequence=true; sequencetrigger=Time.time+0.1f; sequence_instructions="saving_then_mapchange"; 
	   }else{going_through_timed_sequence=true; sequencetrigger=Time.time+0.05f; sequence_instructions="teleporting";} 
	  }else{ 
	 // The result tells whether this random map was entered before; the call also marks it
	 // visited, so a second entry rebuilds it.
	 therebefore_tbc=party.was_random_map_ever_visited_and_then_flip_to_TRUE(newmapid_tbc);
	 if(therebefore_tbc){
         enter_map_instructions="re-build random dungeon visited before";
	  if(DM.GetComponent<SaveLoadScript>().autosave_eachmap){SavingPopupPanel.SetActive(true); SavingPopupHintLabel.GetComponent<Text>().text=string.Empty+Wiki_mgr.give_random_hint();
	    going_through_timed_sequence=true; sequencetrigger=Time.time+0.1f; sequence_instructions="saving_then_mapchange"; 
	   }else{
	     going_through_timed_sequence=true; sequencetrigger=Time.time+0.05f; sequence_instructions="teleporting";
	   }		 
	 }else{
     enter_map_instructions="create random dungeon";	 
       // The origin map and tile are saved here, before currentmap and the position are
       // overwritten below.
       rdm_map_entered_FROM_mapid=party.currentmap;
       rdm_map_entered_FROM_posx=party.posx;
       rdm_map_entered_FROM_posy=party.posy;
	  going_through_timed_sequence=true; sequencetrigger=Time.time+0.05f; sequence_instructions="teleporting";	
	    }
     // Random maps get position -1,-1 instead of a target tile from the teleport point.
     party.posx=-1;
     party.posy=-1;
	 party.currentmap=newmapid_tbc;
	  }
   }
	  // The teleport sound plays only when the button label reads TELEPORT.
	  if(TeleportBtnText.GetComponent<Text>().text.Equals("TELEPORT") | TeleportBtnText.GetComponent<Text>().text.Equals("TELEPORT")){Music_mgr.play_spell_sound("teleport");}
  }
}

 else{
        Debug.LogError("not accepting clicks but TELEPORT was clicked");
		
}

}




public void clear_fightvariables(){
  fights=0;
  // Fresh lists replace the old ones, so earlier fight data is not carried over.
  index_of_mgroups_to_remove_and_undraw=new List<int>();
  fightparticipants_mgrouptypeindex=new List<int>();
  fightparticipants_spawnerorigin=new List<int>();
  fightlocation_tiles=new List<TileInfo>();
}
private void highlight_attackers_and_commence_fight(){ 
Music_mgr.play_encounter_sound();
// Ascending order lets the removal loop walk from the highest index down, so lower indices still
// point at the same groups if a removal shifts later entries.
index_of_mgroups_to_remove_and_undraw.Sort();
fightpopupcounter=1; 
grow_fightlabel_then_call_fight(); 
waiting_for_fightcommencement=true;
FightPopupPanel.SetActive(true);
}
private void grow_fightlabel_then_call_fight(){ 
	// Runs once per step, 0.12 seconds apart; the counter starts at 1, so six growing steps happen
	// before the seventh call starts the fight.
	if(fightpopupcounter>6){
	  waiting_for_fightcommencement=false;
	   int i;
	   for(i=index_of_mgroups_to_remove_and_undraw.Count-1;i>-1;i--){
		   undraw_monstergroup(index_of_mgroups_to_remove_and_undraw[i]);
		   w_functions.remove_mgroup(index_of_mgroups_to_remove_and_undraw[i]);
	   }
	   if(waiting_for_crosshair_removal==true){waiting_for_crosshair_removal=false; 
	           clear_crosshair();
	                             }
Int2 locationtilegatheringhelper=new Int2(-1,-1);
// The last tile entry that is not -1 wins; with none, the fight receives (-1,-1).
for(int ttt=0;ttt<fightlocation_tiles.Count;ttt++){if(fightlocation_tiles[ttt].tile!=-1){locationtilegatheringhelper=new Int2(fightlocation_tiles[ttt].set,fightlocation_tiles[ttt].tile);}}
// Layer 0 gives the floor and layer 1 the feature under the party, passed on as set and tile
// pairs.
party_floor=Tile.GetTile(new Int2(party.posx,party.posy),0);
party_feature=Tile.GetTile(new Int2(party.posx,party.posy),1);	
       SceneMgr.GetComponent<SceneManagement>().go_to_fight_scene(fightparticipants_mgrouptypeindex,fightparticipants_spawnerorigin,themap.map_allows_for_sp_regen,map_ref.map_data[party.currentmap].fight_obstacle_chances,new Int2(party_floor.set,party_floor.tile),new Int2(party_feature.set,party_feature.tile),locationtilegatheringhelper);
	}else{
        fightpopupcounter+=1;
		// Scale rises 0.4, 0.6, 0.8, 1.0, 1.2, and then stays at 1.2 because of the cap at 6; the
		// plain-text setting uses that final 1.2 scale at once.
		float sizing=0.2f*Mathf.Min(6,fightpopupcounter);
		for(int i=0;i<4;i++){
		if(!SceneMgr.GetComponent<SceneManagement>().force_boring_text){FightLabels[i].GetComponent<Transform>().localScale=new Vector3(sizing,sizing,sizing);} 
		else {FightLabels[i].GetComponent<Transform>().localScale=new Vector3(.6f*2f,.6f*2f,.6f*2f);}                                                                  
	    }
       // Sets the time for the next growth step while waiting_for_fightcommencement stays true.
       fightwait_next_step=Time.time+0.12f;
	}
}

}
