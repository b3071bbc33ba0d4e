/*
 * Moves the party over the tile map: a route to a tapped tile, a straight run from a direction
 * button, or single steps. moveToward_with_CrossHair_set finds the route with A* into walk_path;
 * popStepAndMove and execute_dungeon_run_move each take one step through step_party_to and, while
 * it returns true, reschedule themselves 0.1 s ahead through the shared
 * going_through_timed_sequence, sequencetrigger and sequence_instructions fields. is_walkable and
 * blocks_sight read tile layers 0, 1, 2, 6, 7 and 9 to decide passage and sight. step_party_to
 * stops a move on a fight, a noticed hidden thing, a teleport point, a newly seen monster group or
 * the safety count; clear_pathfinding_variables cancels either kind of move.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;

public partial class WorldInput : MonoBehaviour {

	// 0 above the party, then clockwise; 8 is the party's own tile (as check_and_action_on_adjacent_tileposition counts)
	Int2 direction_offset(int direction) {
		int[] dx = { 0, 1, 1, 1, 0, -1, -1, -1, 0 };
		int[] dy = { 1, 1, 0, -1, -1, -1, 0, 1, 0 };
		// Out of range gives (0,0), the same as direction 8. Direction 0 gives (0,1), so y grows
		// upward, and direction 2 gives (1,0).
		if (direction < 0 || direction > 8) {
			Debug.LogError("not a valid direction: " + direction);
			return new Int2(0, 0);
		}
		return new Int2(dx[direction], dy[direction]);
	}

	public bool is_walkable(Int2 pos) {
		// No floor means not walkable. A secret tile on layer 6 decides alone and is passable only
		// once revealed. Then floor, feature and entity may block, any layer 9 tile blocks, and on
		// layer 7 a trigger above 100 always blocks, 2 to 100 blocks until unlocked, and 0 or 1
		// lets the party pass.
		TileInfo floor = Tile.GetTile(pos, 0);
		if (floor.tile == -1) return false;
		if (Tile.GetTile(pos, 6).tile != -1) return party.have_I_revealed_a_secret_here(party.currentmap, pos.x, pos.y);
		if (tile_parameters.does_tile_block_walking(floor.set, floor.tile)) return false;
		TileInfo feature = Tile.GetTile(pos, 1);
		if (feature.tile != -1 && tile_parameters.does_tile_block_walking(feature.set, feature.tile)) return false;
		TileInfo entity = Tile.GetTile(pos, 2);
		if (entity.tile != -1 && tile_parameters.does_tile_block_walking(entity.set, entity.tile)) return false;
		if (Tile.GetTile(pos, 9).tile != -1) return false;
		if (Tile.GetTile(pos, 7).tile != -1) {
			int doorchestid = Tile.GetTrigger(pos, 7);
			if (doorchestid > 100) return false;
			if (doorchestid > 1 && !party.have_I_unlocked_a_door_here(party.currentmap, pos.x, pos.y)) return false;
		}
		return true;
	}

	public bool blocks_sight(Int2 pos) {
		TileInfo floor = Tile.GetTile(pos, 0);
		if (floor.tile == -1) return true;
		// Unlike is_walkable, the floor tile's own blocking is not checked here, and triggers
		// above 100 do not block sight although they block walking.
		if (Tile.GetTile(pos, 6).tile != -1) return !party.have_I_revealed_a_secret_here(party.currentmap, pos.x, pos.y);
		TileInfo feature = Tile.GetTile(pos, 1);
		if (feature.tile != -1 && tile_parameters.does_tile_block_sight(feature.set, feature.tile)) return true;
		TileInfo entity = Tile.GetTile(pos, 2);
		if (entity.tile != -1 && tile_parameters.does_tile_block_sight(entity.set, entity.tile)) return true;
		if (Tile.GetTile(pos, 7).tile != -1) {
			int doorchestid = Tile.GetTrigger(pos, 7);
			if (doorchestid > 1 && doorchestid < 101 && !party.have_I_unlocked_a_door_here(party.currentmap, pos.x, pos.y)) return true;
		}
		return false;
	}

	// The shortest way (A*) over walkable tiles the party knows. A target it cannot stand on is walked up to.
	void moveToward_with_CrossHair_set(Int2 target) {
		hide_multibuttons();
		SceneMgr.GetComponent<SceneManagement>().change_key_state("walk view");
		Int2 from = new Int2(party.posx, party.posy);
		if (target == from) return;
		// A target that is blocked or holds a monster group is treated as unreachable, so the
		// search stops on a tile next to it.
		bool target_walkable = is_walkable(target) && monstergroup_at(target) == -1;
		List<ShortestPathStep> open = new List<ShortestPathStep>();
		HashSet<Int2> closed = new HashSet<Int2>();
		ShortestPathStep start = new ShortestPathStep();
		start.position = from;
		start.hScore = path_estimate(from, target);
		open.Add(start);
		ShortestPathStep found = null;
		// The 5000 closed tiles bound the search; a larger search reports that no way was found.
		while (open.Count > 0 && closed.Count < 5000) {
			int best = 0;
			// A linear scan for the lowest g + h, keeping the earliest on ties. The open list may
			// hold one position several times, so positions that are already closed are skipped
			// below.
			for (int i = 1; i < open.Count; i++) {
				if (open[i].gScore + open[i].hScore < open[best].gScore + open[best].hScore) best = i;
			}
			ShortestPathStep current = open[best];
			open.RemoveAt(best);
			if (closed.Contains(current.position)) continue;
			closed.Add(current.position);
			// Chebyshev distance: current (3,4) and target (5,5) give 2.
			int distance = Mathf.Max(Mathf.Abs(target.x - current.position.x), Mathf.Abs(target.y - current.position.y));
			if (distance == 0 || (!target_walkable && distance == 1)) {
				found = current;
				break;
			}
			for (int d = 0; d < 8; d++) {
				Int2 off = direction_offset(d);
				Int2 next = new Int2(current.position.x + off.x, current.position.y + off.y);
				// Skips closed, blocked and monster-held tiles, and tiles the party neither knows
				// nor sees now.
				if (closed.Contains(next) || !is_walkable(next) || monstergroup_at(next) > -1) continue;
				if (!party.maptile_known(party.currentmap, next.x, next.y) && !LOS_script.is_this_tile_visible(next)) continue;
				// A diagonal is refused only when both side tiles are blocked, so stepping past
				// one wall corner is allowed.
				if (off.x != 0 && off.y != 0 && !is_walkable(new Int2(current.position.x + off.x, current.position.y)) && !is_walkable(new Int2(current.position.x, current.position.y + off.y))) continue;
				ShortestPathStep step = new ShortestPathStep();
				step.position = next;
				// Straight steps cost 10 and diagonal steps 14, the same scale path_estimate uses.
				step.gScore = current.gScore + 10;
				if (off.x != 0 && off.y != 0) step.gScore += 4;
				step.hScore = path_estimate(next, target);
				step.parent = current;
				open.Add(step);
			}
		}
		if (found == null) {
			MessageText.GetComponent<Text>().text = "You see no way to get there.";
			counter_till_message_cleared = 9;
			return;
		}
		walk_path.Clear();
		// Follows the parents back to the start, leaving the start itself out, so walk_path lists
		// only tiles to enter, nearest first. If the start already sits next to an unreachable
		// target, the path is empty and nothing moves.
		while (found.parent != null) {
			walk_path.Insert(0, found.position);
			found = found.parent;
		}
		if (walk_path.Count == 0) return;
		// The crosshair goes on layer 11 unless just_short_step is set; clear_crosshair deletes it
		// from crosshair_pos.
		if (!just_short_step) {
			crosshair_pos = target;
			Tile.SetTile(target, 11, 11, 188);
		}
		// The first step is due at once; later steps follow 0.1 s apart.
		going_through_timed_sequence = true; sequencetrigger = Time.time; sequence_instructions = "popStepAndMove";
	}

	// in tenths of a step: a diagonal step costs 14, a straight one 10
	int path_estimate(Int2 from, Int2 to) {
		int dx = Mathf.Abs(to.x - from.x);
		int dy = Mathf.Abs(to.y - from.y);
		// dx 3 and dy 1 give 30 + 4 = 34: one diagonal (14) plus two straight steps (20), the
		// cheapest cost without walls.
		return 10 * Mathf.Max(dx, dy) + 4 * Mathf.Min(dx, dy);
	}

	void popStepAndMove() {
		if (walk_path.Count == 0) return;
		Int2 next = walk_path[0];
		walk_path.RemoveAt(0);
		// The route goes on only while steps succeed and tiles remain; otherwise it is dropped and
		// the crosshair removal is set 0.3 s later.
		if (step_party_to(next) && walk_path.Count > 0) {
			going_through_timed_sequence = true; sequencetrigger = Time.time + 0.1f; sequence_instructions = "popStepAndMove";
		} else {
			walk_path.Clear();
			waiting_for_crosshair_removal = true;
			crosshair_removal_trigger = Time.time + 0.3f;
		}
	}

	// A run: the party keeps stepping in one direction until something stops it.
	public void DirBtn_clicked(int direction) {
		// Directions 0 up, 1 right, 2 down, 3 left, the same as direction_offset's 0, 2, 4 and 6.
		int[] dx = { 0, 1, 0, -1 };
		int[] dy = { 1, 0, -1, 0 };
		if (direction < 0 || direction > 3) {
			Debug.LogError("not a valid walk direction: " + direction);
			return;
		}
		if (in_map_mode) {
			// In the map view the camera pans 5 tiles and the party stays put: from (10,10),
			// direction 1 moves to (15,10).
			set_tileposition(mapmode_currentx + 5 * dx[direction], mapmode_currenty + 5 * dy[direction], true);
		} else if (accepting_mainBtn_clicks) {
			hide_multibuttons();
			clear_pathfinding_variables();
			// The step count starts at 0 for each run; step_party_to stops once it exceeds
			// safetythreshold.
			safetyticker = 0;
			run_direction = direction;
			dungeon_run_in_process = true;
			going_through_timed_sequence = true; sequencetrigger = Time.time; sequence_instructions = "execute_dungeon_run_move";
		}
	}

	void execute_dungeon_run_move() {
		int[] dx = { 0, 1, 0, -1 };
		int[] dy = { 1, 0, -1, 0 };
		// run_direction is not range checked here; it must be the 0 to 3 value DirBtn_clicked
		// checked.
		Int2 next = new Int2(party.posx + dx[run_direction], party.posy + dy[run_direction]);
		if (step_party_to(next)) {
			going_through_timed_sequence = true; sequencetrigger = Time.time + 0.1f; sequence_instructions = "execute_dungeon_run_move";
		} else {
			dungeon_run_in_process = false;
		}
	}

	// One step of the party; false when it cannot go there or something now needs the party.
	bool step_party_to(Int2 next) {
		// A blocked step leaves the party where it is and checks the actionable tiles around its
		// current spot.
		if (!is_walkable(next) || monstergroup_at(next) > -1) {
			check_for_actionable_tiles(false);
			return false;
		}
		// Counted before the move so that a group coming into sight during this step can stop the
		// move below.
		int groups_seen = visible_monstergroups();
		party.posx = next.x;
		party.posy = next.y;
		check_for_message_to_be_cleared_on_move();
		w_functions.draw_party();
		set_tileposition(party.posx, party.posy, false);
		// Overrides are cleared before visibility is updated from the new position.
		clear_visibility_overrides();
		update_visibility(1);
		safetyticker++;
		playerpassiveactionoutcome();
		// A fight pending after the passive outcome ends the move before hidden things are sought.
		if (fights > 0) {
			prepare_for_fight();
			return false;
		}
		bool go_on = !notice_hidden_things();
		check_for_actionable_tiles(false);
		// Also stops on a teleport point or the safety count: one group seen before the step and
		// two after it stops the party.
		if (affected_teleportpoint_index > -1 || visible_monstergroups() > groups_seen || safetyticker > safetythreshold) go_on = false;
		return go_on;
	}

	int visible_monstergroups() {
		int seen = 0;
		for (int i = 0; i < party.mgrposx.Count; i++) {
			// A group counts when its tile is visible now; two groups on one tile count twice.
			if (LOS_script.is_this_tile_visible(new Int2(party.mgrposx[i], party.mgrposy[i]))) seen++;
		}
		return seen;
	}

	// Walking past a secret passage or a hidden find, the party's perception may spot it: a '?' marks it and the party stops.
	bool notice_hidden_things() {
		bool noticed = false;
		difficulty = DM.GetComponent<SaveLoadScript>().what_is_difficulty();
		// The y part of the party's rating for skill 10 is the perception used for every roll in
		// this call.
		int perception = party.partyskill_highestpl_and_aggregate_rating(10).y;
		for (int d = 0; d < 8; d++) {
			Int2 off = direction_offset(d);
			Int2 pos = new Int2(party.posx + off.x, party.posy + off.y);
			// Tiles already marked are skipped; an unmarked tile is rolled again on each step next
			// to it.
			if (notifications_questionmarks_shown.Contains(pos)) continue;
			int rate = -1;
			// A secret tile comes before a random find on the same tile. A trigger outside
			// secretpassage_difficulties or a find id missing from rdmfind_specifics leaves rate
			// at -1, and no roll is made.
			if (Tile.GetTile(pos, 6).tile != -1 && !party.have_I_revealed_a_secret_here(party.currentmap, pos.x, pos.y)) {
				int strength = Tile.GetTrigger(pos, 6);
				if (strength > -1 && strength < themap.secretpassage_difficulties.Count) rate = themap.secretpassage_difficulties[strength];
			} else if (Tile.GetTile(pos, 4).tile != -1 && !party.have_I_looted_a_rdmfind_here(party.currentmap, pos.x, pos.y)) {
				int findid = Tile.GetTrigger(pos, 4);
				if (themap.rdmfind_specifics.ContainsKey(findid)) rate = themap.rdmfind_specifics[findid].difficulty_to_get;
			}
			// The roll must exceed rate * (79 + 7 * difficulty) / 100 in integer division: rate 50
			// at difficulty 3 needs more than 50, at difficulty 0 more than 39.
			if (rate > -1 && calculate_perception_fluctuationoutcome(perception, true) > (rate * (79 + 7 * difficulty)) / 100) {
				set_new_notification(pos, true);
				noticed = true;
			}
		}
		if (noticed) {
			MessageText.GetComponent<Text>().text = "You notice something and stop. Click to SEARCH";
			counter_till_message_cleared = 9;
		}
		return noticed;
	}

	// A monster group next to the party makes a fight; prepare_for_fight announces it.
	void plfightcheck() {
		// Fight lists are cleared first; then every group within one tile, diagonals included,
		// joins the same fight.
		clear_fightvariables();
		for (int i = 0; i < party.mgrposx.Count; i++) {
			// Both distances below 2: a group at (5,5) joins a party at (6,4).
			if (Mathf.Abs(party.mgrposx[i] - party.posx) < 2 && Mathf.Abs(party.mgrposy[i] - party.posy) < 2) {
				fights++;
				index_of_mgroups_to_remove_and_undraw.Add(i);
				fightparticipants_mgrouptypeindex.Add(mon_ref.give_monstergrouptype_index(party.mgrTypename[i]));
				fightparticipants_spawnerorigin.Add(party.mgrspawner[i]);
				// Records the layer 1 tile under each joining group.
				fightlocation_tiles.Add(Tile.GetTile(new Int2(party.mgrposx[i], party.mgrposy[i]), 1));
			}
		}
		if (fights > 0) {
			// Any walk route is dropped once a fight starts.
			walk_path.Clear();
			waiting_for_crosshair_removal = true;
		}
	}

	void clear_pathfinding_variables() {
		walk_path.Clear();
		dungeon_run_in_process = false;
		// Other timed sequences, such as saving or loading, keep running; only the two movement
		// sequences are cancelled.
		if (sequence_instructions.Equals("popStepAndMove") || sequence_instructions.Equals("execute_dungeon_run_move")) {
			going_through_timed_sequence = false;
		}
	}

	void clear_crosshair() {
		Tile.DeleteTile(crosshair_pos, 11);
	}

	void clear_all_walkbuttons() {
		for (int i = 0; i < DirBtns.Count; i++) {
			DirBtns[i].SetActive(false);
		}
		hide_multibuttons();
		OpenBtn.SetActive(false);
		TalkBtn.SetActive(false);
		UseBtn.SetActive(false);
		TeleportBtn.SetActive(false);
	}

	public void ZoomBtn_clicked() {
		Music_mgr.play_UIbeep_sound();
		// Toggles between two fixed orthographic sizes, 5 and 9; in Unity this is half the view
		// height in world units.
		zoomed_in = !zoomed_in;
		if (zoomed_in) {
			TheCamera.GetComponent<Camera>().orthographicSize = what_is_zoomedin_camsize();
		} else {
			TheCamera.GetComponent<Camera>().orthographicSize = what_is_zoomedout_camsize();
		}
	}

	float what_is_zoomedin_camsize() {
		return 5f;
	}

	float what_is_zoomedout_camsize() {
		return 9f;
	}
}
