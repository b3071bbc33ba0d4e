/*
 * Start resets WorldInput's flags and counters and builds fontsizing_list, and Update checks
 * timers against Time.time each frame to run deferred actions. A caller schedules a step by
 * setting going_through_timed_sequence, sequencetrigger and sequence_instructions, plus
 * sequence_detail when talking. Update dispatches that step once its trigger time has passed. A
 * pending fight wait blocks every timed sequence, while crosshair removal is checked separately on
 * every frame. The nested classes are small data holders with public fields filled by their
 * constructors.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {

	/// <summary>
	/// Bundles a map id and an x/y position with two flags, so these five values travel together as
	/// one object.
	/// </summary>
	private class mapstart_capture{
		public int mapid;
		public int xcoord;
		public int ycoord;
		public bool need_to_delete_monstergroupdata;
		public bool from_load;
		public mapstart_capture(int mid,int x, int y, bool del_mgroupdata, bool from_loading){
			mapid=mid;
			xcoord=x;
			ycoord=y;
			need_to_delete_monstergroupdata=del_mgroupdata;
			from_load=from_loading;
		}
	}

	/// <summary>
	/// Pairs a grid position with an integer id in one object.
	/// </summary>
	private class coords_and_index{
		public int x;
		public int y;
		public int id;
		public coords_and_index(int thex, int they, int theid){
			x=thex;
			y=they;
			id=theid;
		}
	}

	/// <summary>
	/// Groups two strings with an integer index, all set once by the constructor.
	/// </summary>
	private class multichoice_reactionClass {
		public string type;
		public string action;
		public int index;
		public multichoice_reactionClass(string m_type, string m_action, int actionindex){
			type=m_type;
			action=m_action;
			index=actionindex;
		}
	}

	/// <summary>
	/// Copies the params array into a new list in the same order, so create_intlist(3, 1) gives [3,
	/// 1] and a call with no arguments gives an empty list.
	/// </summary>
	private List<int> create_intlist (params int[] intlist) {  
		List<int> returner = new List<int>();
		foreach (int val in intlist) {returner.Add(val);}
		return returner;
	}  

	// Use this for initialization
	void Start () {

		spots_blacked_out = new List<Int2> ();

		// The entries are kept in the order listed: upper- and lower-case letter runs that grow
		// longer step by step, some starting with a newline, then sample message lines, then two
		// empty strings at the end.
		fontsizing_list = create_list (
			"ABCDE FGHIJ KLMNO", "ABCDE FGHIJ KLMNO .,!", 
			"ABCDE FGHIJ KLMNO .,! .,!ABCDE FGHIJ KLMNO .,! ... .,!", 
			"ABCDE FGHIJ KLMNO .,! .,! ... ...",
			"ABCDE FGHIJ KLMNO ... ... .,! ... ...", "ABCDE FGHIJ KLMNO ... .,! ... ... ... ...",
			"ABCDE FGHIJ KLMNO .,! ... ... ... ... ... ...", "ABCDE FGHIJ KLMNO ... ... ... .,! ... ... ...",
			"ABCDE FGHIJ KLMNO ... .,! ... ... ... ... ... ...",
			"\nABCDE FGHIJ KLMNO ... ... .,! ... ... ... ... ...",
			"PQRS  TUVW  XYZ  ", "PQRS  TUVW  XYZ   .,!",
			"PQRS  TUVW  XYZ   .,! ...", "PQRS  TUVW  XYZ   .,! ... ...",
			"PQRS  TUVW  XYZ   ... ... ... ...", "PQRS  TUVW  XYZ   ... ... ... ... ...",
			"PQRS  TUVW  XYZ   ... ... ... ... ... ...", "PQRS  TUVW  XYZ   ... ... ... ... ... ... ...",
			"PQRS  TUVW  XYZ   ... ... ... ... ... ... ...", "PQRS  TUVW  XYZ   ... ... ... ... ... ... ... ...",
			"\nPQRS  TUVW  XYZ   ... ... ... ... ... ... ... ...",
			"abcde fghij klmno", 
			"abcde fghij klmno .;?",
			"abcde fghij klmno .;? .;?abcde fghij klmno .;? .:. .;?", 
			"abcde fghij klmno .;? .;? .:. .:.",
			"abcde fghij klmno .:. .:. .;? .:. .:.", "abcde fghij klmno .:. .;? .:. .:. .:. .:.",
			"abcde fghij klmno .;? .:. .:. .:. .:. .:. .:.","abcde fghij klmno .:. .:. .:. .;? .:. .:. .:.",
			"abcde fghij klmno .:. .;? .:. .:. .:. .:. .:. .:.",
			"\nabcde fghij klmno .:. .:. .;? .:. .:. .:. .:. .:.", 
			"pqrs  tuvw  xyz  ",
			"pqrs  tuvw  xyz   .;?", "pqrs  tuvw  xyz   .;? .:.", 
			"pqrs  tuvw  xyz   .;? .:. .:.",
			"pqrs  tuvw  xyz   .:. .:. .:. .:.","pqrs  tuvw  xyz   .:. .:. .:. .:. .:.",
			"pqrs  tuvw  xyz   .:. .:. .:. .:. .:. .:.", "pqrs  tuvw  xyz   .:. .:. .:. .:. .:. .:. .:.",
			"pqrs  tuvw  xyz   .:. .:. .:. .:. .:. .:. .:.", "pqrs  tuvw  xyz   .:. .:. .:. .:. .:. .:. .:. .:.",
			"\npqrs  tuvw  xyz   .:. .:. .:. .:. .:. .:. .:. .:.", 
			"You see a abcd",
			"You see a efgh", "You see a ijkl", "You see a mnopqr",
			"You see a rstu", "You see a vwxyz", 
			"You see a abcd .,?!", "You see a efgh .,?!",
			"You see a ijkl .,?!", "You see a mnopqr .,?!",
			"You see a rstu .,?!", "You see a vwxyz .,?!",
			"YOU SEE A ABCD",
			"YOU SEE A EFGH", "YOU SEE A IJKL", "YOU SEE A MNOPQR",
			"YOU SEE A rSTU", "YOU SEE A VWXYZ", 
			"YOU SEE A ABCD .,?!", "YOU SEE A EFGH .,?!",
			"YOU SEE A IJKL .,?!", "YOU SEE A MNOPQR .,?!",
			"YOU SEE A rSTU .,?!", "YOU SEE A VWXYZ .,?!",
			"You notice nothing of interest.",
			"You discover a secret passage !", "You previously found something here.  Now it is gone.",
			"You open the door with your key!", "This door requires a key.  Which you don't have yet.",
			"\nDoor unlocked!\n",
			"You failed to pick the lock. Might want to retry.",
			"You failed to pick the lock. This looks tough.",
			"You failed to pick the lock. This looks very tough.",
			"You failed to pick the lock. May be beyond your skills.",
			"You failed to pick the lock. Too tough for you.",
			"You failed to pick the lock. Way beyond your skills.",
			"IF YOU WERE CLOSER, YOU COULD SEARCH AT THAT SPOT.", "YOU CAN'T SEE THERE.",
			"You notice something and stop. Click to SEARCH",  "You hear enemies nearby!",
			"You failed to pick the lock, despite magic boost. Might want to retry.",
			"You failed to pick the lock, despite magic boost. This looks tough.",
			"You failed to pick the lock, despite magic boost. This looks very tough.",
			"You failed to pick the lock, despite magic boost. May be beyond your skills.",
			"You failed to pick the lock, despite magic boost. Too tough for you.",
			"You failed to pick the lock, despite magic boost. Way beyond your skills.",
			"",  ""
		);

		screen_coords_determined = false;

		enter_map_instructions = "normal";

		safetyticker = 0;
		safetythreshold = 3000;

		waiting_for_crosshair_removal = false;

		playerpics_need_to_be_set = true;

		messages_initiated = false;
	}

	// Update is called once per frame
	void Update () {
		// This branch has priority, so no timed sequence runs while a fight wait is pending, even
		// if its trigger time has already passed. Once Time.time is past fightwait_next_step, the
		// grow step is called on every frame until the wait is cleared.
		if (waiting_for_fightcommencement){
			if (Time.time>fightwait_next_step){
				grow_fightlabel_then_call_fight();
			}
		}
		else if (going_through_timed_sequence && Time.time > sequencetrigger){
			// The flag is cleared before the dispatch, so the step runs only once. A handler that
			// sets the flag again, with a new sequencetrigger, chains a further step that will
			// still be pending after this frame.
			going_through_timed_sequence=false;
			// sequence_instructions must be non-null while the flag is set, because Equals is
			// called on it. A value that matches none of the names below just ends the sequence
			// without doing anything.
			if (sequence_instructions.Equals("popStepAndMove")){
				popStepAndMove ();
			}
			else if (sequence_instructions.Equals("execute_dungeon_run_move")){
				// The move is dropped if the dungeon run was stopped between scheduling and the
				// trigger time.
				if (dungeon_run_in_process){
					execute_dungeon_run_move ();
				}
			}
			else if (sequence_instructions.Equals("loading")){
				execute_loaddata_command();
			}
			else if (sequence_instructions.Equals("saving")){
				execute_savedata_command();
			}
			else if (sequence_instructions.Equals("talking")){
				// sequence_detail is used as an index into talkable_NPCs, so it must be in range
				// when the talking step fires.
				Debug.Log ("npc id " + talkable_NPCs[sequence_detail].id + " in map " + party.currentmap);
				execute_talk_command(talkable_NPCs[sequence_detail].id);
			}
			else if (sequence_instructions.Equals("saving_then_mapchange")){
				execute_saving_then_mapchange();
			}
			else if (sequence_instructions.Equals("saving_then_rdm_dgn_enter_map")){
				save_dgn_on_mapchange_after_rdm_dgn_created();
			}
			else if (sequence_instructions.Equals("teleporting")){
				execute_teleporting_command();
			}
			else if (sequence_instructions.Equals("inventory_noloot")){
				execute_playerinventory_noloot_command();
			}
			else if (sequence_instructions.Equals("proceed_messagefont_sizing")){
				proceed_messagefont_sizing();
			}
			else if (sequence_instructions.Equals("commence_messagefont_sizing")){
				commence_messagefont_sizing();
			}
			else if (sequence_instructions.Equals("resting")){
				// As with the dungeon run, the step is skipped if rest mode ended before the
				// trigger time.
				if (in_rest_mode){
					resting();
				}
			}
			else if (sequence_instructions.Equals("mapmode")){
				// The update runs only if map mode is still on when the trigger fires.
				if (in_map_mode){
					mapmode_update();	
				}
			}
			else if (sequence_instructions.Equals("announce_fight")){
				highlight_attackers_and_commence_fight();
			}
			else if (sequence_instructions.Equals("perform_chaosteleport")){
				execute_chaosteleport();
			}
		}


		// This check sits outside the chain above, so the crosshair is still cleared on time
		// during a fight wait or a timed sequence.
		if (waiting_for_crosshair_removal && Time.time > crosshair_removal_trigger){
			waiting_for_crosshair_removal=false;
			clear_crosshair();
		}
	}

	/// <summary>
	/// There are two ways to build this class. The full constructor sets leverid to -1, while the
	/// lever-only constructor sets just leverid and leaves the texts and effect null and both flags
	/// false.
	/// </summary>
	public class Usable_Tile_Specs {
		public string successtext;
		public string nosuccesstext;
		public bool needs_daily_reset;
		public bool once_only;
		public string effect;
		public int leverid;
		public Usable_Tile_Specs(string works_text, string not_work_text, bool daily, bool once, string outcome){
			successtext = works_text;
			nosuccesstext = not_work_text;
			needs_daily_reset = daily;
			once_only = once;
			effect = outcome;
			leverid = -1;
		}
		public Usable_Tile_Specs(int just_leverid){
			leverid = just_leverid;
		}
	}

	/// <summary>
	/// A node for a path search: a grid position, two integer scores and a parent reference that
	/// links each step to the one before it.
	/// </summary>
	public class ShortestPathStep
	{
		public Int2 position;
		public int gScore;
		public int hScore;
		public ShortestPathStep parent;    
	}
}
