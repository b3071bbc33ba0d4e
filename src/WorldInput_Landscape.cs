/*
 * Handles the walk-view actions the player triggers on the landscape: the open and talk buttons,
 * look-mode inspection, clicks on map tiles, and the passive turn that follows a move. A map click
 * first goes to check_and_action_on_adjacent_tileposition, which reads the notification layer and
 * runs an open, talk, use or search action. When several targets share the spot, it picks the
 * multichoice entry by where the party stands. If no action runs, the party walks toward the tile.
 * timepasses drives the clock, gold loss, spell countdown and the daily reset, while
 * reset_lighting_options and prepare_map_lighting set the lighting layer up for update_lighting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {
	
	/// <summary>
	/// A lone chest with no door, or a lone door with no chest, is opened at index 0. Any total
	/// above one hides the old multibuttons and offers a choice. The open key is greyed out first,
	/// and while accepting_mainBtn_clicks is false the click only logs a warning.
	/// </summary>
	public void OpenBtn_clicked(){
		if (accepting_mainBtn_clicks){
		SceneMgr.GetComponent<SceneManagement>().change_key_active("open",false);

		clear_pathfinding_variables();
		
			// Example: 1 chest and 0 doors opens chest 0; 1 chest and 1 door fails both single
			// cases and reaches the multichoice branch because the sum is 2.
			if (openable_chests.Count==1 & openable_doors.Count==0){
				execute_open_chest(0);
				}
			else if (openable_doors.Count==1 & openable_chests.Count==0){
				execute_open_door(0);
				}
			else if (openable_chests.Count+openable_doors.Count>1){
				hide_multibuttons();

	SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();

				determine_and_show_doorchest_multichoices();
				}
			else{
		// Reached only when both lists are empty, which the open button being offered should rule
		// out, so only the map and position are logged.
		Debug.LogError("OPEN button clicked but no entries in chest and door lists.  map: "+party.currentmap+" and pos: "+party.posx+" , " +party.posy );
				}
			}else{Debug.LogWarning("click on OPEN detected while mainclicks forbidden.");}

		// The rescan runs whether or not the click was accepted; unlockspellbenefit is saved
		// before it and restored after it, so the rescan leaves that value as it was.
		keep_unlock_obc=unlockspellbenefit;
		check_for_actionable_tiles(false);
		unlockspellbenefit=keep_unlock_obc;
		}

	
	/// <summary>
	/// Hands the NPC index to SceneManagement for the dialogue and hides the loading popup; a
	/// pending crosshair is cleared first.
	/// </summary>
	void execute_talk_command(int index_of_NPC_in_range){

		SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();

		if (waiting_for_crosshair_removal){waiting_for_crosshair_removal=false; clear_crosshair();}
		SceneMgr.GetComponent<SceneManagement>().go_to_NPCdialogue(index_of_NPC_in_range);
		LoadingPopupPanel.SetActive(false);
		
		}
	
	
	/// <summary>
	/// With exactly one talkable NPC the dialogue is not opened here: main clicks are locked, the
	/// loading popup shows a random hint, and the timed sequence "talking" is scheduled 0.1 seconds
	/// later with sequence_detail 0. With several NPCs the multichoice buttons are shown instead,
	/// and with none only an error is logged.
	/// </summary>
	public void TalkBtn_clicked(){
		if(accepting_mainBtn_clicks){
		SceneMgr.GetComponent<SceneManagement>().change_key_active("talk",false);

		if (talkable_NPCs.Count==1){
				clear_pathfinding_variables();

				accepting_mainBtn_clicks=false;
				SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();
				LoadingPopupPanel.SetActive(true);
				LoadingPopupHintLabel.GetComponent<Text>().text="" + Wiki_mgr.give_random_hint();
				going_through_timed_sequence=true;
				sequencetrigger=Time.time+0.1f;
				sequence_instructions="talking";
				sequence_detail=0;
				}
			else if (talkable_NPCs.Count>1){
				clear_pathfinding_variables();

				SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();


		hide_multibuttons();
SceneMgr.GetComponent<SceneManagement>().set_safety_key_state();


		determine_and_show_talk_multichoices();

				}
			else{
		Debug.LogError("talk button clicked but no entries in list.  map: "+party.currentmap+" and pos: "+party.posx+" , " +party.posy );
				}
			}else{Debug.LogWarning("click on TALK detected while mainclicks forbidden.");}

		}

	/// <summary>
	/// Tiles outside line of sight only get "YOU CAN'T SEE THERE." Selecting the tile already under
	/// the LOOK crosshair again, with searching allowed, searches when the tile is within one step
	/// (dx and dy both under 2, so diagonals count) or asks the party to come closer. Any other
	/// visible tile moves the crosshair and rebuilds the description.
	/// </summary>
	void process_LOOK_selection(Int2 thetilepos,bool able_to_execute_search){


		if(LOS_script.is_this_tile_visible(thetilepos)){
		if (thetilepos.x==last_set_LOOKcrosshair.x & thetilepos.y==last_set_LOOKcrosshair.y & able_to_execute_search){

				if(Mathf.Abs(party.posx-thetilepos.x)<2 & Mathf.Abs(party.posy-thetilepos.y)<2){
					SearchBtn_clicked();
					}
					else
					{
					MessageText.GetComponent<Text>().text="IF YOU WERE CLOSER, YOU COULD SEARCH AT THAT SPOT.";
					counter_till_message_cleared=9;
					}

				
			}else{
			clear_LOOK_crosshair();
			last_set_LOOKcrosshair=thetilepos;
			show_green_LOOK_crosshair();
				// The same one-step test decides whether the search button and key are offered for
				// the newly marked tile.
				if(Mathf.Abs(party.posx-thetilepos.x)<2 & Mathf.Abs(party.posy-thetilepos.y)<2){SearchBtn.SetActive(true);SceneMgr.GetComponent<SceneManagement>().change_key_active("search",true);}
					else{SearchBtn.SetActive(false);SceneMgr.GetComponent<SceneManagement>().change_key_active("search",false);}

			compiledmessage_pls="You see ";
			somethingtotalkabout_pls=false;


			

			
			// Monster groups take precedence: each group standing on the tile appends its display
			// name, and once any is found no other layer is described.
			for(int w=party.mgrposx.Count-1;w>-1;w--){
				if(party.mgrposx[w]==thetilepos.x&party.mgrposy[w]==thetilepos.y){
					mgrouptype_index_pls=mon_ref.give_monstergrouptype_index(party.mgrTypename[w]);
					thename_pls=mon_ref.monstergroups[mgrouptype_index_pls].displayname;
					somethingtotalkabout_pls=true;
					compiledmessage_pls+=thename_pls;
					}
				}

			// With no monster there, a layer 6 tile counts only where the party has revealed the
			// secret, and its text replaces the whole message, "You see " included.
			if (!somethingtotalkabout_pls){
					secret_tile=Tile.GetTile(last_set_LOOKcrosshair,6);
					if (secret_tile.tile!=-1 && party.have_I_revealed_a_secret_here(party.currentmap,last_set_LOOKcrosshair.x,last_set_LOOKcrosshair.y)){
						somethingtotalkabout_pls=true;
						compiledmessage_pls="A secret passage. You can walk through it.";
						}
				}

			// Layers are read in a fixed order: background 0, foreground 1, NPC 9, and only where
			// no NPC stands, entity 2, then door/chest 7, then info 10. Every part after the first
			// is joined with " and ". Example: background "grass" and foreground "a tree" give
			// "You see grass and a tree."
			if(!somethingtotalkabout_pls){

				bg_tile=Tile.GetTile(thetilepos,0);
				fg_tile=Tile.GetTile(thetilepos,1);
				entity_tile=Tile.GetTile(thetilepos,2);
				npc_tile=Tile.GetTile(thetilepos,9);
				doorchest_tile=Tile.GetTile(thetilepos,7);
				info_tile=Tile.GetTile(thetilepos,10);

				tile_parameters=DM.GetComponent<TileParameters>();

				if (bg_tile.tile!=-1){
				newbit_pls=tile_parameters.give_tile_description(bg_tile.set,bg_tile.tile);
						if (!newbit_pls.Equals(string.Empty)){
					somethingtotalkabout_pls=true;
					compiledmessage_pls+=newbit_pls;
					}
				}
				if (fg_tile.tile!=-1){
				newbit_pls=tile_parameters.give_tile_description(fg_tile.set,fg_tile.tile);
						if (!newbit_pls.Equals(string.Empty)){
					filler_pls=string.Empty;
					if (somethingtotalkabout_pls){filler_pls=" and ";}
					somethingtotalkabout_pls=true;
					compiledmessage_pls+=filler_pls+newbit_pls;}
				}
				if (npc_tile.tile!=-1){
				NPCid_pls=Tile.GetTrigger(thetilepos,9);
				// Valid NPC triggers run from 0 to max_NPCid_in_map inclusive. A known NPC shows
				// its display name before its appearance, an unknown one its appearance alone.
				if (NPCid_pls>-1 && NPCid_pls<(1+NPC_ref.max_NPCid_in_map(party.currentmap))){
				thenpc_pls=NPC_ref.give_NPC(party.currentmap,NPCid_pls);
					if ( party.is_NPC_known(party.currentmap,NPCid_pls)){
					filler_pls=string.Empty;
					if (somethingtotalkabout_pls){filler_pls=" and ";}
				
				
					compiledmessage_pls+=filler_pls+thenpc_pls.displayname+", "+thenpc_pls.appearance_if_never_spoken_to;
					somethingtotalkabout_pls=true;
				}else{
				filler_pls=string.Empty;
					if (somethingtotalkabout_pls){filler_pls=" and ";}
				
					somethingtotalkabout_pls=true;
				compiledmessage_pls+=filler_pls+thenpc_pls.appearance_if_never_spoken_to;
					}

				}else{
				Debug.LogError("undefined NPCid in map "+party.currentmap+": "+NPCid_pls);
				}
				}
				else{//no NPC.
					if (entity_tile.tile!=-1){
						newbit_pls=tile_parameters.give_tile_description(entity_tile.set,entity_tile.tile);
						if (!newbit_pls.Equals(string.Empty)){
						filler_pls=string.Empty;
						if (somethingtotalkabout_pls){filler_pls=" and ";}
		
						somethingtotalkabout_pls=true;
						compiledmessage_pls+=filler_pls+newbit_pls;
						// An info tile under a described entity adds a hint: click again when
						// within one step, otherwise move closer.
						if (info_tile.tile!=-1){
							somethingtotalkabout_pls=true;
							if(Mathf.Abs(party.posx-thetilepos.x)<2 & Mathf.Abs(party.posy-thetilepos.y)<2){compiledmessage_pls+=". Click again to read/inspect";}
							else{compiledmessage_pls+=". Move closer to read/inspect";}
						}
					}
					}else if (doorchest_tile.tile!=-1){
					newbit_pls=string.Empty;
					doorchestid_pls=Tile.GetTrigger(thetilepos,7);
					// Layer 7 triggers above 100 are chests, with chest id = trigger − 100 (103
					// gives chest 3), which must exist in chest_specifics. Triggers of 100 and
					// below are door ids.
					if (doorchestid_pls>100){//100+ are chestids.
						chestid_pls=doorchestid_pls-100;
						if (chestid_pls>0 && themap.chest_specifics.ContainsKey(chestid_pls)){
							if (party.have_I_looted_a_chest_here(party.currentmap,thetilepos.x,thetilepos.y)){
								newbit_pls=". You looted this chest already";
									// Looking at an already looted chest also runs the
									// chest-opened achievement check for that position and pops up
									// any text it returns.
									ach_check=DM.GetComponent<SaveLoadScript>().check_after_chest_opened(party.currentmap,thetilepos.x,thetilepos.y);
									if(!ach_check.Equals(string.Empty)){SceneMgr.GetComponent<PopupManager>().popup_MapMood("ACHIEVEMENT MET:\n"+ach_check,false,"gold");}

								}else{
								newbit_pls=". Could be locked";
								}
							compiledmessage_pls+=newbit_pls;
						}else{
							Debug.LogError("undefined chestid in map "+party.currentmap+": "+chestid_pls);
							}
						}else{
							doorid_pls=doorchestid_pls;
							// Door id 1 always counts as open; other ids need an entry in
							// door_difficulties. An unlocked door reads as open, or as letting the
							// party pass when the foreground is tile 125 of set 2. Unknown ids
							// other than 9 are logged.
							if(doorid_pls==1||(doorid_pls>1 && themap.door_difficulties.ContainsKey(doorid_pls))){
					
									if  (party.have_I_unlocked_a_door_here(party.currentmap,thetilepos.x,thetilepos.y) | doorid_pls==1){//i.e. have been unlocked.
									newbit_pls=". This door is open";
										if(fg_tile.tile!=-1&(fg_tile.set==2&fg_tile.tile==125)){newbit_pls=". It will let you pass";}
									}else{//not been unlocked.
									newbit_pls=". Could be locked";
									}
							compiledmessage_pls+=newbit_pls;
								}else{
								if (doorid_pls!=9){
								Debug.LogError("undefined doorid in map "+party.currentmap+": "+doorid_pls);
								}
								}
						}
					}else if (info_tile.tile!=-1){
						somethingtotalkabout_pls=true;
						if(Mathf.Abs(party.posx-thetilepos.x)<2 & Mathf.Abs(party.posy-thetilepos.y)<2){compiledmessage_pls+=". Click again to read/inspect";}
							else{compiledmessage_pls+=". Move closer to read/inspect";}
						}
					}
				}
				



			
		// A found description ends with a full stop; with nothing found the sentence ends "nothing
		// of interest."
		if (somethingtotalkabout_pls){
			compiledmessage_pls+=".";
			}else{
			compiledmessage_pls+="nothing of interest.";
			}
		MessageText.GetComponent<Text>().text=compiledmessage_pls;
		// Setting 9 means check_for_message_to_be_cleared_on_move will clear the text on the next
		// map click (9 + 3 = 12, above 10).
		counter_till_message_cleared=9;

			}
			}else{//end out of vision situation.
		MessageText.GetComponent<Text>().text="YOU CAN'T SEE THERE.";
		counter_till_message_cleared=9;

		}


		}


	/// <summary>
	/// Each call adds 3 and the text is cleared once the counter passes 10. From 9 it clears on the
	/// next call; from 0 it takes four calls (3, 6, 9, 12).
	/// </summary>
	void check_for_message_to_be_cleared_on_move(){
		counter_till_message_cleared=counter_till_message_cleared+3;
		if (counter_till_message_cleared>10){
			MessageText.GetComponent<Text>().text=string.Empty;
			counter_till_message_cleared=0;
			}
		}


	/// <summary>
	/// Reads layer 3 of the clicked tile and returns true only when an action was carried out, so
	/// landscape_click then skips walking. Set 10 tiles 200, 240 and 280 run use, talk and open
	/// after refreshing their candidate lists, and set 11 tile 183 starts a search there. One
	/// candidate acts directly; several are resolved by where the party stands.
	/// </summary>
	bool check_and_action_on_adjacent_tileposition(Int2 thetilepos){

		bool ret_val=false;
		
		notification_tile=Tile.GetTile(thetilepos,3);
				if (notification_tile.tile!=-1){
					if (notification_tile.set==10 & notification_tile.tile==200){//200=usable icon
					passively_determine_use_multichoices();
						if (usable_tiles_info.Count==1){
							ret_val=true;
							when_last_used_caat=party.when_was_usable_tile_used_before(party.currentmap,usable_tiles_pos[0].x,usable_tiles_pos[0].y);
							// works_caat is true if the tile was never used (last use -1), if it
							// resets daily and was last used at least 240 before totalgametime, or
							// if it is neither once-only nor daily. Example: a daily tile last
							// used at 500 fails at time 700 (500 > 460) and works at 740. The flag
							// is passed for both boolean arguments.
							works_caat=(((usable_tiles_info[0].once_only==true)&(when_last_used_caat==-1)) | (((usable_tiles_info[0].needs_daily_reset==true)&(when_last_used_caat<=(party.totalgametime-240)))|(when_last_used_caat==-1)) | ((usable_tiles_info[0].once_only==false)&(usable_tiles_info[0].needs_daily_reset==false)));
							execute_USE_effect(usable_tiles_info[0],usable_tiles_pos[0],works_caat,works_caat);
							}
					else if (usable_tiles_info.Count>1){
						// The party's offset from the clicked tile picks a slot: (x, y−1) is 0,
						// (x−1, y−1) 1, (x−1, y) 2, (x−1, y+1) 3, (x, y+1) 4, (x+1, y+1) 5, (x+1,
						// y) 6, (x+1, y−1) 7, and the tile itself 8. A party further away gives
						// -1, which is only logged and leaves ret_val false.
						multiindex_caat=-1;
						if((party.posx==thetilepos.x)&(party.posy==(thetilepos.y-1))){multiindex_caat=0;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==(thetilepos.y-1))){multiindex_caat=1;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==thetilepos.y)){multiindex_caat=2;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==(thetilepos.y+1))){multiindex_caat=3;}
						else if((party.posx==(thetilepos.x))&(party.posy==(thetilepos.y+1))){multiindex_caat=4;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y+1))){multiindex_caat=5;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y))){multiindex_caat=6;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y-1))){multiindex_caat=7;}
						else if((party.posx==(thetilepos.x))&(party.posy==(thetilepos.y))){multiindex_caat=8;}
						if (multiindex_caat==-1|!multichoice_reaction.ContainsKey(multiindex_caat)){
							Debug.LogError("position aludes to multiindex of "+multiindex_caat+" but that does not exist at this spot. 0=top. 8=party. clockwise.");
							}else{
							mc_caat=multichoice_reaction[multiindex_caat];
							// The slot must hold a use/trigger entry; its index points into
							// usable_tiles_info and usable_tiles_pos, which the passive scan just
							// filled.
							if (mc_caat.action.Equals("use")&mc_caat.type.Equals("trigger")){
								ret_val=true;
								when_last_used_caat=party.when_was_usable_tile_used_before(party.currentmap,usable_tiles_pos[mc_caat.index].x,usable_tiles_pos[mc_caat.index].y);
								works_caat=(((usable_tiles_info[mc_caat.index].once_only==true)&(when_last_used_caat==-1)) | (((usable_tiles_info[mc_caat.index].needs_daily_reset==true)&(when_last_used_caat<=(party.totalgametime-240)))|(when_last_used_caat==-1)) | ((usable_tiles_info[mc_caat.index].once_only==false)&(usable_tiles_info[mc_caat.index].needs_daily_reset==false)));
							execute_USE_effect(usable_tiles_info[mc_caat.index],usable_tiles_pos[mc_caat.index],works_caat,works_caat);
							}else{
								Debug.LogError("not a USE instruction despite tile 200 used in layer 10. action: "+mc_caat.action+". type: "+mc_caat.type);
								}
							}
						
						}
					}
					else if (notification_tile.set==10 & notification_tile.tile==240){
					passively_determine_talk_multichoices();
						if (talkable_NPCs.Count==1){
							ret_val=true;
							execute_talk_command(talkable_NPCs[0].id);
							}
					else if (talkable_NPCs.Count>1){
						// Same slot rules as for usable tiles; here the entry must be talk/NPC and
						// its index points into talkable_NPCs.
						multiindex_caat=-1;
						if((party.posx==thetilepos.x)&(party.posy==(thetilepos.y-1))){multiindex_caat=0;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==(thetilepos.y-1))){multiindex_caat=1;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==thetilepos.y)){multiindex_caat=2;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==(thetilepos.y+1))){multiindex_caat=3;}
						else if((party.posx==(thetilepos.x))&(party.posy==(thetilepos.y+1))){multiindex_caat=4;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y+1))){multiindex_caat=5;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y))){multiindex_caat=6;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y-1))){multiindex_caat=7;}
						else if((party.posx==(thetilepos.x))&(party.posy==(thetilepos.y))){multiindex_caat=8;}
						if (multiindex_caat==-1|!multichoice_reaction.ContainsKey(multiindex_caat)){
							Debug.LogError("position aludes to multiindex of "+multiindex_caat+" but that does not exist at this spot. 0=top. 8=party. clockwise.");
							}else{
							mc_caat=multichoice_reaction[multiindex_caat];
							if (mc_caat.action.Equals("talk")&mc_caat.type.Equals("NPC")){
								ret_val=true;
								execute_talk_command(talkable_NPCs[mc_caat.index].id);
							}else{
								Debug.LogError("not a TALK instruction despite tile 240 used in layer 10. action: "+mc_caat.action+". type: "+mc_caat.type);
								}
							}
						
						}
					}
					else if (notification_tile.set==10 & notification_tile.tile==280){
					passively_determine_doorchest_multichoices();
						if (openable_chests.Count==1 & openable_doors.Count==0){
							ret_val=true;
							execute_open_chest(0);
							}else	if (openable_doors.Count==1 & openable_chests.Count==0){
							ret_val=true;
							execute_open_door(0);
							}else if (openable_chests.Count+openable_doors.Count>1){
							// Same slot rules; an open entry of type door or chest indexes
							// openable_doors or openable_chests respectively.
							multiindex_caat=-1;
						if((party.posx==thetilepos.x)&(party.posy==(thetilepos.y-1))){multiindex_caat=0;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==(thetilepos.y-1))){multiindex_caat=1;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==thetilepos.y)){multiindex_caat=2;}
						else if((party.posx==(thetilepos.x-1))&(party.posy==(thetilepos.y+1))){multiindex_caat=3;}
						else if((party.posx==(thetilepos.x))&(party.posy==(thetilepos.y+1))){multiindex_caat=4;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y+1))){multiindex_caat=5;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y))){multiindex_caat=6;}
						else if((party.posx==(thetilepos.x+1))&(party.posy==(thetilepos.y-1))){multiindex_caat=7;}
						else if((party.posx==(thetilepos.x))&(party.posy==(thetilepos.y))){multiindex_caat=8;}
						if (multiindex_caat==-1|!multichoice_reaction.ContainsKey(multiindex_caat)){
							Debug.LogError("position aludes to multiindex of "+multiindex_caat+" but that does not exist at this spot. 0=top. 8=party. clockwise.");
							}else{
							mc_caat=multichoice_reaction[multiindex_caat];
							if (mc_caat.action.Equals("open")){
								if (mc_caat.type.Equals("door")){
									ret_val=true;
									execute_open_door(mc_caat.index);
								}
								else if (mc_caat.type.Equals("chest")){
									ret_val=true;
									execute_open_chest(mc_caat.index);
								}else{
						Debug.LogError("OPEN instruction but neither door nor chest: "+mc_caat.type);
									}
							}else{
								Debug.LogError("not an OPEN instruction despite tile 280 used in layer 10.");
								}
							}
						
						}
					}
					
					else if (notification_tile.set==11 & notification_tile.tile==183){
					// The crosshair state is set to the clicked tile, just as
					// process_LOOK_selection sets it before calling SearchBtn_clicked.
					ret_val=true;
					LOOK_crosshair_active=true;
					last_set_LOOKcrosshair=new Int2(thetilepos.x,thetilepos.y);
					SearchBtn_clicked();
					}
				}
				return ret_val;
		}
	
	
	
	/// <summary>
	/// In look mode a click only inspects. Otherwise, with main clicks accepted, the click advances
	/// the message counter and resets safetyticker. Tiles that are neither visible nor, with
	/// known_areas_shaded on, already known to the party are ignored. A usable tile is first
	/// checked for a special action; only if none ran is pathfinding cleared and the party sent
	/// toward it.
	/// </summary>
	public void landscape_click(){
		if (LookModeactive){
			Tile.ScreenToMapPosition(new Vector2(Input.mousePosition.x,Input.mousePosition.y),out thetilepos_lsc);
			process_LOOK_selection(thetilepos_lsc,true);
			}
		else if (accepting_mainBtn_clicks){
			check_for_message_to_be_cleared_on_move();
			safetyticker=0;
			Tile.ScreenToMapPosition(new Vector2(Input.mousePosition.x,Input.mousePosition.y),out thetilepos_lsc);
			blacked_out=true;
			if (LOS_script.is_this_tile_visible(thetilepos_lsc)){
				blacked_out=false;
				}
			else if (DM.GetComponent<SaveLoadScript>().known_areas_shaded && party.maptile_known(party.currentmap,thetilepos_lsc.x,thetilepos_lsc.y)){
				blacked_out=false;
				}
			if (!blacked_out){
				specialaction_lsc=check_and_action_on_adjacent_tileposition(thetilepos_lsc);
				if (!specialaction_lsc){
					clear_pathfinding_variables();
					// True only for the tile itself or its four orthogonal neighbours: a diagonal
					// neighbour has distance 1 + 1 = 2 and gives false.
					just_short_step=(Mathf.Abs(thetilepos_lsc.x-party.posx)+Mathf.Abs(thetilepos_lsc.y-party.posy))<2;
					moveToward_with_CrossHair_set(thetilepos_lsc);
					}else{
					// After a special action the multibuttons are hidden and the surroundings
					// rescanned, as the action may have changed what is offered.
					hide_multibuttons();
					check_for_actionable_tiles(false);
					}
				}
			}
	}
	
	
	/// <summary>
	/// Applies only with 1 to 6 living obsessed dwarves. Under 100 gold, one coin is lost with
	/// chance 10% plus 4% per dwarf (3 dwarves: 22%); from 100 to 1000, one coin is always lost.
	/// Above 1000 the loss is partygold / (10000 / maptimescale) × dwarves, truncated: 5000 gold,
	/// scale 1 and 2 dwarves lose 1. Gold never goes below 0.
	/// </summary>
	void check_for_gold_loss(){
		obs_dwarves_loss= party.how_many_players_are_alive_and_obsessed_dwarves();

		if (obs_dwarves_loss>0 & obs_dwarves_loss<7){
			  if (party.partygold<100){if (Random.Range(0,100)<(10+(4*obs_dwarves_loss))){party.partygold=party.partygold-1;}}
			  else if (party.partygold<1001){party.partygold=party.partygold-1;}
			  else{party.partygold=party.partygold-((int)((party.partygold/(10000f/themap.maptimescale))*obs_dwarves_loss));}
		party.partygold=Mathf.Max(0,party.partygold);
			}
		}




	
	/// <summary>
	/// One passive turn in a fixed order: clock and lighting, monster despawn and moves, spawning,
	/// fight check, then party time effects. spawnmonsters skips spawn spots holding a group or the
	/// party, so it sees positions after this turn's moves.
	/// </summary>
	void playerpassiveactionoutcome(){
		timepasses();
		update_lighting();
		
		w_functions.despawnmonsters();
		w_functions.monstermoves();

		spawnmonsters();
		
		plfightcheck();

		w_functions.party_timepasses();
		


		}

	/// <summary>
	/// Each call adds maptimescale to smalltimecount, and once it exceeds 5 it drops by 6 and
	/// totalgametime gains one tick. At scale 1 that is one tick per six calls, at scale 3 one per
	/// two, and never more than one per call. On each tick map spells count down, and at
	/// totalgametime % 280 == 140 daily skills reset. The popup shows only with
	/// show_dailyskillreset on and quest 60 not "open".
	/// </summary>
	public void timepasses(){


				check_for_gold_loss();

		//TIME PASSES
		party.smalltimecount=party.smalltimecount+themap.maptimescale;//use this to count up to 6 then reset. 
		if(party.smalltimecount>5){
			party.smalltimecount=party.smalltimecount-6;
			party.totalgametime=party.totalgametime+1;
			reduce_mapspellduration();

			if(party.totalgametime%280==140){party.resetalldailyskills();//daily skill reset.
				
				if(DM.GetComponent<SaveLoadScript>().show_dailyskillreset & !party.what_is_queststatus(60).Equals("open")){SceneMgr.GetComponent<PopupManager>().popup_note_DailyReset();}
				}
			}
		}
	




	void clear_visibility_overrides(){
		}

	/// <summary>
	/// Recomputes what is visible from the party's current tile.
	/// </summary>
	void update_visibility(int degree){
		LOS_script.initiate_visibility_from_position(party.posx,party.posy);
		}

	
	
	/// <summary>
	/// Turns layer 12 on and marks daylight for an update before redrawing. daylightoff_processed
	/// is cleared so update_lighting hides the layer once more if lighting is switched off.
	/// </summary>
	public void reset_lighting_options(){
		Tile.SetLayerActive(12,true);
		is_lighting_layer_active=true;
		daylightnotfullandneedsupdating=true;
		daylightoff_processed=false;
		update_lighting();
		}

	/// <summary>
	/// The new map's light sources go to LOS_script and its light array is rebuilt before the
	/// reset. is_lighting_layer_active is set from the daynightcycle option only afterwards, so
	/// build_map's later update_lighting call hides layer 12 when the cycle is off.
	/// </summary>
	void prepare_map_lighting(){
		LOS_script.light_array_initiated=false;
		LOS_script.lightsources=themap.lightsources;
		LOS_script.initiate_lightarray();
		reset_lighting_options();
		is_lighting_layer_active=(!(DM.GetComponent<SaveLoadScript>().daynightcycle.Equals("off")));
		}



   }
