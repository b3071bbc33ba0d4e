/*
 * Sets up WorldInput's references and enters maps: a new game, a load or warp, a random dungeon,
 * or a return after a fight or dialogue. Entering goes through enter_tilemap_as_load and
 * enter_tilemap, which store the request in mapstart; for a freshly made random dungeon with
 * autosave, building waits behind a saving popup and a timed sequence. build_and_enter_map hands
 * mapstart to build_map. build_map draws the map's layers, NPCs and markers, places the party,
 * then lighting and sight. Monster groups live in four parallel party lists (x, y, type name,
 * spawner index) that every method here changes together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SpriteTile;
using anon;

public partial class WorldInput : MonoBehaviour {
	/// <summary>
	/// Set by build_map: the map's own layers, or for a random map the dungeon kept in
	/// party.random_dungeons.
	/// </summary>
	[HideInInspector] public created_rdm_mapClass current_layers; //the layers of the map the party is on

	/// <summary>
	/// Caches components from DM, SceneMgr and this object and lets LOS_script and w_functions
	/// initialise; build_map and the lighting code rely on these references. It then sets up the
	/// camera zoom and closes every popup panel and action button.
	/// </summary>
	public void initiate_my_stuff() {
		map_ref = DM.GetComponent<MapData>();
		mon_ref = DM.GetComponent<MonsterReferencer>();
		NPC_ref = DM.GetComponent<NPCReferencer>();
		quest_ref = DM.GetComponent<QuestReferencer>();
		tile_parameters = DM.GetComponent<TileParameters>();
		insignia_creator = DM.GetComponent<InsigniaCreator>();
		item_creator = DM.GetComponent<ItemCreator>();
		item_ref = DM.GetComponent<ItemReferencer>();
		Wiki_mgr = DM.GetComponent<WikiManager>();
		Music_mgr = SceneMgr.GetComponent<MusicMgr>();
		LOS_script = GetComponent<LineOfSight>();
		w_functions = GetComponent<WorldFunctions>();
		party = DM.GetComponent<Gamedata>().party_data;
		players = DM.GetComponent<Gamedata>().player_data;
		LOS_script.initiate_my_stuff();
		w_functions.initiate_my_stuff();

		// Entry n holds n dots, from empty at 0 to nine dots at 9.
		header_r = create_list(string.Empty, ".", "..", "...", "....", ".....", "......", ".......", "........", ".........");
		// by monument id, as SearchBtn_clicked numbers them: the ones this game ships
		monument_coords = new List<coords_and_index>();
		monument_location_text = new List<string>();
		// All eight slots start at -1 coordinates with empty text; only slots 6 and 7 get a
		// location.
		for (int i = 0; i < 8; i++) {
			monument_coords.Add(new coords_and_index(-1, -1, -1));
			monument_location_text.Add(string.Empty);
		}
		monument_coords[6] = new coords_and_index(13, 3, 0);
		monument_location_text[6] = "THE VALE, BY THE STORE HOUSE";
		monument_coords[7] = new coords_and_index(18, 3, 0);
		monument_location_text[7] = "THE VALE, SOUTH-EAST FIELD";

		RestChoiceTexts[4].GetComponent<Text>().text = "REST 15 TURNS";
		RestChoiceTexts[5].GetComponent<Text>().text = "REST 60 TURNS";
		option_safety_on = true;
		zoomed_in = true;
		Tile.SetCamera(TheCamera.GetComponent<Camera>());
		TheCamera.GetComponent<Camera>().orthographicSize = what_is_zoomedin_camsize();
		clear_fightvariables();
		GameObject[] closed = { LoadingPopupPanel, SavingPopupPanel, RecallingMapPopupPanel, FightPopupPanel, RestingPanel,
			MapNotePanel, MapOptionsPanel, PowerNodePanel, WarpPanel, ExitMapBtn, SearchBtn, StopLookBtn, OpenBtn, TalkBtn, UseBtn, TeleportBtn };
		for (int i = 0; i < closed.Length; i++) {
			closed[i].SetActive(false);
		}
		hide_multibuttons();
	}

	/// <summary>
	/// Copies the arguments into a new list in the order given.
	/// </summary>
	List<string> create_list(params string[] stringlist) {
		List<string> newlist = new List<string>();
		foreach (string stringle in stringlist) {
			newlist.Add(stringle);
		}
		return newlist;
	}

	/// <summary>
	/// The party is put on the new-game map and spot; old monster groups are cleared and the map
	/// entered as a new one, not as a load.
	/// </summary>
	public void start_new_game() {
		party.currentmap = map_ref.newgame_mapid;
		party.posx = map_ref.newgame_x;
		party.posy = map_ref.newgame_y;
		clearmonstergroups();
		enter_tilemap_as_load(party.currentmap, party.posx, party.posy, true, false);
	}

	// A map entered as a load or a warp: the party's position is where it lands. A random map is rebuilt from the party data.
	void enter_tilemap_as_load(int mapid, int x, int y, bool new_map, bool from_load) {
		// x and y pass through unchanged; for a random map, build_map replaces an arrival x of -1
		// with the dungeon's party_start.
		enter_map_instructions = "normal";
		if (map_ref.is_this_map_a_random_one(mapid)) {
			enter_map_instructions = "re-build random dungeon visited before";
		}
		enter_tilemap(mapid, x, y, new_map, from_load);
	}

	// new_map: the party comes from another map, so no monster group of the old one stays.
	void enter_tilemap(int mapid, int x, int y, bool new_map, bool from_load) {
		// mapstart is what build_and_enter_map builds from, and what return_after_lost_fight
		// reuses as the wake-up point.
		mapstart = new mapstart_capture(mapid, x, y, new_map, from_load);
		// Only "create random dungeon" makes a new dungeon, from the map the party came from, then
		// switches to the rebuild instruction so later entries reuse it. With autosave_eachmap the
		// build stops here: the saving popup and the timed sequence
		// "saving_then_rdm_dgn_enter_map" take over.
		if (enter_map_instructions.Equals("create random dungeon")) {
			party.random_dungeons[mapid] = map_ref.create_random_dungeon(rdm_map_entered_FROM_mapid, rdm_map_entered_FROM_posx, rdm_map_entered_FROM_posy);
			enter_map_instructions = "re-build random dungeon visited before";
			if (DM.GetComponent<SaveLoadScript>().autosave_eachmap) {
				SavingPopupPanel.SetActive(true);
				SavingPopupHintLabel.GetComponent<Text>().text = string.Empty + Wiki_mgr.give_random_hint();
				going_through_timed_sequence = true; sequencetrigger = Time.time + 0.1f; sequence_instructions = "saving_then_rdm_dgn_enter_map";
				return;
			}
		}
		build_and_enter_map();
	}

	/// <summary>
	/// Saves, closes the saving popup, then builds the map from mapstart.
	/// </summary>
	void save_dgn_on_mapchange_after_rdm_dgn_created() {
		DM.GetComponent<SaveLoadScript>().save_game();
		SavingPopupPanel.SetActive(false);
		build_and_enter_map();
	}

	/// <summary>
	/// Saves, closes the saving popup, then carries out the pending teleport.
	/// </summary>
	void execute_saving_then_mapchange() {
		DM.GetComponent<SaveLoadScript>().save_game();
		SavingPopupPanel.SetActive(false);
		execute_teleporting_command();
	}

	void build_and_enter_map() {
		build_map(mapstart.mapid, new Int2(mapstart.xcoord, mapstart.ycoord), mapstart.need_to_delete_monstergroupdata, mapstart.from_load);
	}

	// The map's layers, its NPCs, info and usable tiles, its quest changes, lighting and sight; the party stands at arrival.
	void build_map(int mapid, Int2 arrival, bool delete_monstergroups, bool from_load) {
		// Ids outside map_data are logged and nothing is built.
		if (mapid < 0 || mapid >= map_ref.map_data.Count) {
			Debug.LogError("not a valid map id to enter: " + mapid);
			return;
		}
		if (delete_monstergroups) {
			clearmonstergroups();
		}
		themap = map_ref.map_data[mapid].fresh_copy();
		current_layers = themap.layers;
		// A random map uses the dungeon in party.random_dungeons, creating one from the new-game
		// start if it is missing. The dungeon's exit is added to themap's teleport points.
		if (themap.is_random_map) {
			if (!party.random_dungeons.ContainsKey(mapid)) {
				Debug.LogWarning("random map " + mapid + " was never made, making it now");
				party.random_dungeons[mapid] = map_ref.create_random_dungeon(map_ref.newgame_mapid, map_ref.newgame_x, map_ref.newgame_y);
			}
			current_layers = party.random_dungeons[mapid];
			TeleportpointClass exit = current_layers.exit;
			themap.teleportpoints.Add(new TeleportpointClass(exit.posx, exit.posy, exit.is_dark, exit.designation, exit.targetx, exit.targety, exit.targetmap));
			if (arrival.x == -1) {
				arrival = current_layers.party_start;
			}
		}
		if (current_layers == null) {
			Debug.LogError("map " + mapid + " has no tiles to enter");
			return;
		}
		// On a multispawned map revisited at least 280 ticks after the last visit, each spawner's
		// kill count (key "mapid@index") is removed, letting its groups spawn again. Last visit at
		// 1000: cleared at 1280, kept at 1279.
		if (themap.am_I_a_multispawned_map && party.multientry_lastvisit.ContainsKey(mapid) && party.totalgametime - party.multientry_lastvisit[mapid] >= 280) {
			for (int i = 0; i < themap.monsterspawners.Count; i++) {
				party.spawnergroupkills.Remove(mapid + "@" + i);
			}
		}
		// The level is erased, then drawn: dungeon layers, the random-map exit marker on layer 2,
		// entity tiles, look markers on layer 10 and NPCs on layer 9. Their ids become tile
		// triggers, which process_LOOK_selection reads.
		Tile.EraseLevel();
		DM.GetComponent<DgnBuilder>().overwrite_Tile_from_dgn_data(current_layers);
		if (themap.is_random_map) {
			Tile.SetTile(new Int2(current_layers.exit.posx, current_layers.exit.posy), 2, 3, 6);
		}
		foreach (KeyValuePair<Int2, TileInfo> entity in themap.entity_tiles) {
			Tile.SetTile(entity.Key, 2, entity.Value);
		}
		foreach (KeyValuePair<Int2, int> look in themap.look_ids) {
			Tile.SetTile(look.Key, 10, 10, 0);
			Tile.SetTrigger(look.Key, 10, look.Value);
		}
		for (int i = 0; i < NPC_ref.NPCs_data.Count; i++) {
			NPCclass npc = NPC_ref.NPCs_data[i];
			if (npc.mapid == mapid) {
				Tile.SetTile(new Int2(npc.posx, npc.posy), 9, 4, npc.pic);
				Tile.SetTrigger(new Int2(npc.posx, npc.posy), 9, npc.npcid);
			}
		}
		// Rebuilt on every entry and keyed by position, so a later usable at the same spot
		// replaces an earlier one. A leverid of -1 gives a plain usable with texts and effect; any
		// other value gives a lever.
		map_usables = new Dictionary<Int2, Usable_Tile_Specs>();
		for (int i = 0; i < themap.usable_tiles.Count; i++) {
			usabletileclass u = themap.usable_tiles[i];
			if (u.leverid == -1) {
				map_usables[new Int2(u.posx, u.posy)] = new Usable_Tile_Specs(u.successtext, u.nosuccesstext, u.needs_daily_reset, u.once_only, u.effect);
			} else {
				map_usables[new Int2(u.posx, u.posy)] = new Usable_Tile_Specs(u.leverid);
			}
		}
		// The party is placed before quest changes, monster drawing, lighting and sight, since
		// update_lighting and update_visibility work from party.posx and party.posy.
		party.currentmap = mapid;
		party.posx = arrival.x;
		party.posy = arrival.y;
		party.placename = themap.mapdisplayname;
		if (!party.mapknowledge.ContainsKey(mapid)) {
			party.mapknowledge[mapid] = new HashSet<Int2>();
		}
		execute_questtriggered_mapchanges();
		// Groups still in the party lists are redrawn; return_to_map relies on this, since it
		// passes false and keeps them.
		for (int i = 0; i < party.mgrposx.Count; i++) {
			draw_monstergroup(i);
		}
		prepare_map_lighting();
		update_visibility(1);
		update_lighting();
		w_functions.draw_party();
		w_functions.update_hpspdisplay();
		set_tileposition(party.posx, party.posy, false);
		MessageText.GetComponent<Text>().text = string.Empty;
		if (from_load) {
			MessageText.GetComponent<Text>().text = "GAME LOADED.";
			counter_till_message_cleared = 9;
		}
		LoadingPopupPanel.SetActive(false);
		in_rest_mode = false;
		RestingPanel.SetActive(false);
		accepting_mainBtn_clicks = true;
		SceneMgr.GetComponent<SceneManagement>().change_key_state("walk view");
		check_for_actionable_tiles(true);
		// On the first build main clicks stay locked and font sizing starts right away through the
		// timed sequence.
		if (!messages_initiated) {
			accepting_mainBtn_clicks = false;
			going_through_timed_sequence = true; sequencetrigger = Time.time; sequence_instructions = "commence_messagefont_sizing";
		}
	}

	// Every sample message is shown once in the message box, so the engine's text fits its font to the longest line.
	void commence_messagefont_sizing() {
		messagefont_index = 0;
		proceed_messagefont_sizing();
	}

	/// <summary>
	/// Shows up to 30 samples per call and reschedules itself while samples remain, so 75 samples
	/// take three rounds of 30, 30 and 15. Main clicks are unlocked only after the last one.
	/// </summary>
	void proceed_messagefont_sizing() {
		for (int n = 0; n < 30 && messagefont_index < fontsizing_list.Count; n++) {
			MessageText.GetComponent<Text>().text = fontsizing_list[messagefont_index];
			messagefont_index++;
		}
		if (messagefont_index < fontsizing_list.Count) {
			going_through_timed_sequence = true; sequencetrigger = Time.time; sequence_instructions = "proceed_messagefont_sizing";
		} else {
			messages_initiated = true;
			MessageText.GetComponent<Text>().text = string.Empty;
			accepting_mainBtn_clicks = true;
		}
	}

	// Back in the walk view after a dialogue, the inventory or a fight: the fight drew its arena over the map, so the map is built again where the party stands.
	public void return_to_map() {
		// Passes false, so the monster groups in the party lists are kept and redrawn.
		FightPopupPanel.SetActive(false);
		hide_multibuttons();
		build_map(party.currentmap, new Int2(party.posx, party.posy), false, false);
	}

	// A lost fight: the party wakes up where it last entered a map, the fallen with 1 HP, everyone a little less experienced.
	public void return_after_lost_fight() {
		FightPopupPanel.SetActive(false);
		// Fallen players wake with 1 HP, and the experience needed for the next level grows by 100
		// × level (level 4 adds 400).
		for (int i = 0; i < players.Count; i++) {
			players[i].plhp = Mathf.Max(1, players[i].plhp);
			players[i].plexpfornextlevel += 100 * players[i].pllevel;
		}
		clearmonstergroups();
		// Re-enters at the last recorded map start as a new map, with the old groups already
		// cleared.
		enter_tilemap_as_load(mapstart.mapid, mapstart.xcoord, mapstart.ycoord, true, false);
		display_death_message();
	}

	public void teleport_after_cinematic() {
		// An index outside themap's teleport points is logged and nothing happens. Otherwise the
		// point's cinematic is cleared before the teleport is taken.
		if (affected_teleportpoint_index < 0 || affected_teleportpoint_index >= themap.teleportpoints.Count) {
			Debug.LogError("no teleport point to take after the cinematic: " + affected_teleportpoint_index);
			return;
		}
		themap.teleportpoints[affected_teleportpoint_index].commence_cinematic = string.Empty;
		TeleportBtn_clicked();
	}

	/// <summary>
	/// Groups are undrawn while their positions are still listed, then all four lists are cleared
	/// so they stay the same length.
	/// </summary>
	public void clearmonstergroups() {
		for (int i = party.mgrposx.Count - 1; i > -1; i--) {
			undraw_monstergroup(i);
		}
		party.mgrposx.Clear();
		party.mgrposy.Clear();
		party.mgrTypename.Clear();
		party.mgrspawner.Clear();
	}

	/// <summary>
	/// Draws on layer 5, set 5, with the picture of the group's type.
	/// </summary>
	void draw_monstergroup(int index) {
		int grouptype = mon_ref.give_monstergrouptype_index(party.mgrTypename[index]);
		Tile.SetTile(new Int2(party.mgrposx[index], party.mgrposy[index]), 5, 5, mon_ref.monstergroups[grouptype].mgroup_pic);
	}

	public void undraw_monstergroup(int index) {
		if (index < 0 || index >= party.mgrposx.Count) {
			Debug.LogError("no monster group #" + index + " to undraw");
			return;
		}
		Tile.DeleteTile(new Int2(party.mgrposx[index], party.mgrposy[index]), 5);
	}

	/// <summary>
	/// The old tile is erased before the position changes, because undrawing reads the stored
	/// position.
	/// </summary>
	public void move_monstergroup(int index, Int2 to) {
		undraw_monstergroup(index);
		party.mgrposx[index] = to.x;
		party.mgrposy[index] = to.y;
		draw_monstergroup(index);
	}

	// -1: no group there
	public int monstergroup_at(Int2 pos) {
		for (int i = 0; i < party.mgrposx.Count; i++) {
			if (party.mgrposx[i] == pos.x && party.mgrposy[i] == pos.y) return i;
		}
		return -1;
	}

	// Each spawner may add a group while it has fewer than its limit out and its groups killed so far leave room.
	void spawnmonsters() {
		// Per spawner: out_now counts live groups with its index. It is skipped if out_now reaches
		// max_groups_at_once, or if kills + out_now reaches maxever_spawnedgroups (5 allowed, 3
		// killed, 2 out: skip). spawnchance is per thousand (50 gives 5% per call), and the spot
		// must hold no group and not the party. A new group is appended to all four lists, then
		// drawn.
		for (int i = 0; i < themap.monsterspawners.Count; i++) {
			monsterspawnerclass spawner = themap.monsterspawners[i];
			int out_now = 0;
			for (int g = 0; g < party.mgrspawner.Count; g++) {
				if (party.mgrspawner[g] == i) out_now++;
			}
			if (out_now >= spawner.max_groups_at_once || what_is_spawncount(party.currentmap, i) + out_now >= spawner.maxever_spawnedgroups) continue;
			Int2 spot = new Int2(spawner.posx, spawner.posy);
			if (Random.Range(0, 1000) >= spawner.spawnchance || monstergroup_at(spot) > -1 || (party.posx == spot.x && party.posy == spot.y)) continue;
			party.mgrposx.Add(spot.x);
			party.mgrposy.Add(spot.y);
			party.mgrTypename.Add(spawner.mgroupname);
			party.mgrspawner.Add(i);
			draw_monstergroup(party.mgrposx.Count - 1);
		}
	}

	// how many groups of the spawner the party has killed
	int what_is_spawncount(int mapid, int spawnerindex) {
		return party.spawnergroupkills_of(mapid, spawnerindex);
	}

	/// <summary>
	/// Counts down once per game tick; on reaching 0 the spell strength is cleared and the player
	/// is told.
	/// </summary>
	void reduce_mapspellduration() {
		if (party.wizardeyespellduration > 0) {
			party.wizardeyespellduration--;
			if (party.wizardeyespellduration == 0) {
				party.wizardeyespellstrength = 0;
				MessageText.GetComponent<Text>().text = "The wizard eye fades.";
				counter_till_message_cleared = 9;
			}
		}
	}

	// Daylight outdoors lets the party see far, else it sees by its own light and the map's light sources. Unseen tiles around it are darkened.
	public void update_lighting() {
		// hour is totalgametime % 280: outdoors it is daylight below 187 or from 267 on, or always
		// with the cycle off. 300 gives hour 20 (day) and 480 gives 200 (night). Daylight sight is
		// 9, otherwise 3, and any change recomputes visibility.
		int hour = party.totalgametime % 280;
		bool daylight = themap.is_this_outdoor_map && (hour < 187 || hour >= 267 || DM.GetComponent<SaveLoadScript>().daynightcycle.Equals("off"));
		int sight = 3;
		if (daylight) sight = 9;
		if (LOS_script.own_light != sight) {
			LOS_script.own_light = sight;
			daylightnotfullandneedsupdating = true;
		}
		if (daylightnotfullandneedsupdating) {
			daylightnotfullandneedsupdating = false;
			update_visibility(1);
		}
		// the darkness of the last turn goes, also what was drawn before the list was made (the map is entered before Start runs)
		for (int i = 0; i < spots_blacked_out.Count; i++) {
			Tile.DeleteTile(spots_blacked_out[i], 12);
		}
		spots_blacked_out.Clear();
		// Clears a 21 by 21 square (offsets −10 to 10) around the party.
		for (int dx = -10; dx < 11; dx++) {
			for (int dy = -10; dy < 11; dy++) {
				Tile.DeleteTile(new Int2(party.posx + dx, party.posy + dy), 12);
			}
		}
		// With lighting off the darkness stays removed and layer 12 is hidden, once, until
		// reset_lighting_options clears daylightoff_processed.
		if (!is_lighting_layer_active) {
			if (!daylightoff_processed) {
				Tile.SetLayerActive(12, false);
				daylightoff_processed = true;
			}
			return;
		}
		// Every tile in the square with a background but outside line of sight gets a darkness
		// tile and is recorded so the next update removes it.
		for (int dx = -10; dx < 11; dx++) {
			for (int dy = -10; dy < 11; dy++) {
				Int2 pos = new Int2(party.posx + dx, party.posy + dy);
				if (Tile.GetTile(pos, 0).tile != -1 && !LOS_script.is_this_tile_visible(pos)) {
					Tile.SetTile(pos, 12, 11, 190);
					spots_blacked_out.Add(pos);
				}
			}
		}
	}
}
