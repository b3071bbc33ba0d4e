/*
 * Holds the hand-made maps as mapclass rows in a list indexed by map id, turns letter grids into
 * tile layers through a legend, and carves random caves on request. initiate_my_stuff must run
 * first: it fills the legend that build_layers reads, then builds the maps, whose grids are
 * converted at once. Both new_map and create_random_dungeon go through build_layers, which writes
 * five tile layers and collects entity cells by world position. A map id is its slot in map_data,
 * so each map must keep its index.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

public class MapData : MonoBehaviour {
	public List<mapclass> map_data = new List<mapclass>(); //row i is map id i; a map id nothing uses keeps a blank row
	public int newgame_mapid;
	public int newgame_x;
	public int newgame_y;
	// a map cell by its letter: floor (layer 0), feature (1), random find (4), secret (6), door or chest (7), entity (2); each set*1000+tile, -1 none
	Dictionary<char, int[]> legend = new Dictionary<char, int[]>();

	public void initiate_my_stuff() {
		// Each value has six slots: the first five feed the layers build_layers writes, in the
		// order of its names, and the sixth is the entity; -1 leaves a slot empty. For example,
		// '#' puts 1002 on layer 0 and 2001 on layer 1, which are stored as 1001002 and 1002001.
		legend = new Dictionary<char, int[]>();
		legend['.'] = new int[] { 1000, -1, -1, -1, -1, -1 }; //grass
		legend[','] = new int[] { 1001, -1, -1, -1, -1, -1 }; //path
		legend['_'] = new int[] { 1002, -1, -1, -1, -1, -1 }; //stone floor
		legend['~'] = new int[] { 1003, -1, -1, -1, -1, -1 }; //water
		legend[':'] = new int[] { 1004, -1, -1, -1, -1, -1 }; //cave floor
		legend['T'] = new int[] { 1000, 2000, -1, -1, -1, -1 }; //tree
		legend['#'] = new int[] { 1002, 2001, -1, -1, -1, -1 }; //wall
		legend['G'] = new int[] { 1001, 2002, -1, -1, -1, -1 }; //gate
		legend['%'] = new int[] { 1004, 2003, -1, -1, -1, -1 }; //rock
		legend['D'] = new int[] { 1002, 2004, -1, -1, 2100, -1 }; //open door (door id 1)
		legend['L'] = new int[] { 1002, 2004, -1, -1, 2101, -1 }; //door id 2
		legend['K'] = new int[] { 1002, 2004, -1, -1, 2102, -1 }; //door id 3
		legend['C'] = new int[] { 1002, 2005, -1, -1, 2120, -1 }; //chest id 1
		legend['S'] = new int[] { 1002, 2001, -1, 9140, -1, -1 }; //secret passage of strength 1
		legend['R'] = new int[] { 1000, -1, 9000, -1, -1, -1 }; //random find id 1
		legend['I'] = new int[] { 1001, -1, -1, -1, -1, 3000 }; //sign
		legend['F'] = new int[] { 1002, -1, -1, -1, -1, 3001 }; //fountain
		legend['M'] = new int[] { 1002, -1, -1, -1, -1, 3002 }; //mana shrine
		legend['V'] = new int[] { 1001, -1, -1, -1, -1, 3003 }; //lever
		legend['O'] = new int[] { 1000, -1, -1, -1, -1, 3004 }; //druid monument
		legend['>'] = new int[] { 1002, -1, -1, -1, -1, 3005 }; //way down
		legend['<'] = new int[] { 1002, -1, -1, -1, -1, 3006 }; //way up
		legend['o'] = new int[] { 1000, -1, -1, -1, -1, 3007 }; //stone circle
		legend['P'] = new int[] { 1002, -1, -1, -1, -1, 3008 }; //power node

		map_data = new List<mapclass>();
		// 77 blank rows make ids 0 to 76 valid before the five built maps are put into their
		// slots; every other id stays blank.
		for (int i = 0; i < 77; i++) {
			map_data.Add(new mapclass());
		}
		map_data[0] = initiate_the_vale();
		map_data[2] = initiate_shelter();
		map_data[5] = initiate_deep_cave();
		map_data[23] = initiate_homestead();
		map_data[76] = initiate_queensroom();
		newgame_mapid = 0;
		// (8, 6) in the vale is a path tile: with 18 rows, y 6 is the twelfth row from the top,
		// and its x 8 is ','.
		newgame_x = 8;
		newgame_y = 6;
	}

	/// <summary>
	/// An id outside map_data logs an error and counts as not random instead of throwing.
	/// </summary>
	public bool is_this_map_a_random_one(int mapid) {
		if (mapid < 0 || mapid >= map_data.Count) {
			Debug.LogError("not a valid map id: " + mapid);
			return false;
		}
		return map_data[mapid].is_random_map;
	}

	mapclass initiate_the_vale() {
		// A start of 0,0 with 18 rows puts the top row at y 17. The coordinates below follow that
		// layout; for example, the sign 'I' at (4, 10) is on the eighth row from the top, at x 4.
		mapclass m = new_map("THE VALE", true, true, 1, 0, 0,
			"TTTTTTTTTTTTTTTTTTTTTTTT",
			"T....o.................T",
			"T......................T",
			"T......................T",
			"T......................T",
			"T######G###############T",
			"T,,,,,,,,,,,,,,,,,,,,,,T",
			"T,..I.V......###L###..,T",
			"T,...........#_C___#..,T",
			"T,...F.......#_____#..,T",
			"T,...........####S##..,T",
			"T,,,,,,,,,,,,,,,,,,,,,,T",
			"T,..###K###...........,T",
			"T,..#>____#..O....O...,T",
			"T,..#__M__#...........,T",
			"T,..#######..R...o..>.,T",
			"T,,,,,,,,,,,,,,,,,,,,,,T",
			"TTTTTTTTTTTTTTTTTTTTTTTT");
		m.fight_obstacle_chances = new List<int> { 20, 10 };
		m.am_I_a_multispawned_map = true;
		// The two stone circles 'o' at (5, 16) and (17, 2) point at each other, and each lands one
		// tile beside the other circle, at (16, 2) and (6, 16).
		m.teleportpoints.Add(new TeleportpointClass(5, 16, false, "TELEPORT", 16, 2, 0));
		m.teleportpoints.Add(new TeleportpointClass(17, 2, false, "TELEPORT", 6, 16, 0));
		// (5, 4) and (20, 2) are the two '>' cells; their last arguments, 5 and 2, are the slots
		// of the deep cave and the shelter.
		m.teleportpoints.Add(new TeleportpointClass(5, 4, true, "ENTER", -1, -1, 5));
		m.teleportpoints.Add(new TeleportpointClass(20, 2, false, "ENTER", 86, 112, 2));
		// The light sits on the fountain 'F' at (5, 8), the same cell as the first usable tile,
		// while the shrine 'M' is at (7, 3).
		m.lightsources.Add(new LightsourceClass(5, 8, 3));
		// The sign 'I' at (4, 10) carries the look text, and the lever 'V' beside it at (6, 10) is
		// the usable tile tied to trigger 1.
		m.look_ids[new Int2(4, 10)] = 1;
		m.look_texts[1] = "NOTICE: THE NORTH GATE STAYS SHUT. WHOEVER MUST PASS, MAY WORK THE LEVER BESIDE THIS SIGN.";
		m.look_quest_to_be_opened[1] = 37;
		m.look_ids[new Int2(18, 4)] = 11;
		m.look_ids[new Int2(13, 4)] = 12;
		m.door_difficulties[2] = 25;
		m.door_difficulties[3] = -61;
		m.chest_specifics[1] = new treasureclass(20, 35, new List<string> { "long sword@fine", "copper ring@normal" }, new List<Int2> { new Int2(1, 2) });
		m.rdmfind_specifics[1] = new treasureclass(19, 12, new List<string> { "dagger@fine" }, new List<Int2>());
		m.secretpassage_difficulties = new List<int> { 0, 22 };
		m.usable_tiles.Add(new usabletileclass(5, 8, "You drink from the fountain. Your wounds close.", "The fountain runs dry. It fills again by tomorrow.", true, false, "health refill"));
		m.usable_tiles.Add(new usabletileclass(7, 3, "The shrine flares up and your mana returns.", "The shrine stays dark. Its power is spent.", false, true, "mana refill"));
		m.usable_tiles.Add(new usabletileclass(6, 10, 1));
		// The lever's first argument is 62, the quest that gate_open below waits on; quest 37
		// links the sign, the lever and gate_reward.
		triggerclass lever = new triggerclass(62, false, "The lever does not move. The sign beside it may tell you more.", "With a creak the north gate swings open.", "The lever is stuck for good.", "blessing");
		lever.quests_that_are_requirements_to_be_UNrewarded.Add(37);
		lever.quests_this_completes.Add(37);
		m.trigger_specs[1] = lever;
		mapentryimpactclass gate_open = new mapentryimpactclass();
		gate_open.quests_that_are_requirements_to_be_open.Add(62);
		gate_open.changes_tiles = true;
		// The entry names the gate: 'G' sits at x 7, y 12 of this grid, on the feature layer 1.
		gate_open.tiles_it_removes.Add("1x7x12");
		m.impacts_on_mapentry.Add(gate_open);
		mapentryimpactclass gate_reward = new mapentryimpactclass();
		gate_reward.quests_that_are_requirements_to_be_completed_but_unrewarded.Add(37);
		gate_reward.quests_this_rewards.Add(37);
		m.impacts_on_mapentry.Add(gate_reward);
		m.monsterspawners.Add(new monsterspawnerclass(14, 15, "rats", 40, 1, 3));
		return m;
	}

	mapclass initiate_shelter() {
		// Its cells span x 80 to 89 and y 108 to 113, apart from the vale's. Its exit sits on the
		// '<' at (83, 110) and names (19, 2), the tile beside the vale's way down at (20, 2).
		mapclass m = new_map("SHELTER", false, false, 1, 80, 108,
			"##########",
			"#___I__P_#",
			"#________#",
			"#__<_____#",
			"#________#",
			"##########");
		m.teleportpoints.Add(new TeleportpointClass(83, 110, false, "LEAVE", 19, 2, 0));
		m.lightsources.Add(new LightsourceClass(84, 111, 4));
		m.look_ids[new Int2(84, 112)] = 1;
		m.look_texts[1] = "ZALAAN WROTE HERE: FIX A PLACE IN YOUR MIND AND YOU CAN RETURN TO IT FROM ANYWHERE.";
		m.look_quest_to_be_opened[1] = 63;
		m.usable_tiles.Add(new usabletileclass(87, 112, string.Empty, string.Empty, false, false, "power node"));
		return m;
	}

	mapclass initiate_deep_cave() {
		// This map has no layers. create_random_dungeon makes caves whose one chest uses the
		// legend's 'C', chest id 1, the key used in chest_specifics here.
		mapclass m = new mapclass();
		m.mapdisplayname = "DEEP CAVE";
		m.map_allows_for_sp_regen = true;
		m.maptimescale = 2;
		m.is_random_map = true;
		m.fight_obstacle_chances = new List<int> { 0, 25 };
		m.chest_specifics[1] = new treasureclass(0, 20, new List<string> { "sling@worn" }, new List<Int2>());
		return m;
	}

	mapclass initiate_homestead() {
		mapclass m = new_map("OLD HOMESTEAD", true, true, 1, 27, 217,
			"TTTTTTT",
			"T.....T",
			"T..<..T",
			"T.....T",
			"T.....T",
			"T.....T",
			"TTTTTTT");
		// The exit sits on the '<' at (30, 221), names (8, 6), the new game start in the vale, and
		// also sets a cinematic.
		TeleportpointClass back = new TeleportpointClass(30, 221, false, "LEAVE", 8, 6, 0);
		back.commence_cinematic = "Wortasarrival";
		m.teleportpoints.Add(back);
		return m;
	}

	mapclass initiate_queensroom() {
		mapclass m = new_map("QUEENSROOM", false, true, 1, 120, 80,
			"#######",
			"#_____#",
			"#__<__#",
			"#_____#",
			"#_____#",
			"#_____#",
			"#######");
		m.teleportpoints.Add(new TeleportpointClass(123, 84, false, "LEAVE", 8, 6, 0));
		m.lightsources.Add(new LightsourceClass(123, 82, 5));
		return m;
	}

	mapclass new_map(string name, bool outdoor, bool sp_regen, int timescale, int start_x, int start_y, params string[] rows) {
		mapclass m = new mapclass();
		m.mapdisplayname = name;
		m.is_this_outdoor_map = outdoor;
		m.map_allows_for_sp_regen = sp_regen;
		m.maptimescale = timescale;
		// build_layers fills m.entity_tiles in place with the map's entity cells, keyed by world
		// position.
		m.layers = build_layers(start_x, start_y, rows, m.entity_tiles);
		return m;
	}

	// The rows are read top down: the last row is y start_y. Letters the legend lacks stay empty.
	public created_rdm_mapClass build_layers(int start_x, int start_y, string[] rows, Dictionary<Int2, TileInfo> entities) {
		// The order of these names matches the first five legend slots; the sixth slot is the
		// entity.
		string[] names = { "layer0_tiledata", "layer1_tiledata", "layer4_tiledata", "layer6_tiledata", "layer7_tiledata" };
		created_rdm_mapClass dgn = new created_rdm_mapClass();
		dgn.start_x = start_x;
		dgn.start_y = start_y;
		for (int l = 0; l < names.Length; l++) {
			dgn.tiledata[names[l]] = new List<List<int>>();
		}
		// Data is stored column first, as tiledata[name][x][y], with the width taken from the
		// first row. A shorter later row logs an error for each missing cell and leaves that cell
		// empty.
		for (int x = 0; x < rows[0].Length; x++) {
			for (int l = 0; l < names.Length; l++) {
				dgn.tiledata[names[l]].Add(new List<int>());
			}
			for (int y = 0; y < rows.Length; y++) {
				// Rows are flipped so that y 0 is the last row; with 3 rows, y 0 reads rows[2] and
				// y 2 reads rows[0].
				string row = rows[rows.Length - 1 - y];
				int[] cell = { -1, -1, -1, -1, -1, -1 };
				if (x < row.Length && legend.ContainsKey(row[x])) {
					cell = legend[row[x]];
				} else {
					Debug.LogError("no map legend for cell " + (start_x + x) + "," + (start_y + y));
				}
				for (int l = 0; l < names.Length; l++) {
					if (cell[l] == -1) {
						dgn.tiledata[names[l]][x].Add(-1);
					} else {
						// A filled slot is stored as 1000000 plus its legend value, while an empty
						// slot stays -1.
						dgn.tiledata[names[l]][x].Add(1000000 + cell[l]);
					}
				}
				if (cell[5] != -1) {
					// The entity value is split by 1000, so 3005 becomes TileInfo(3, 5) at world
					// (start_x + x, start_y + y).
					entities[new Int2(start_x + x, start_y + y)] = new TileInfo(cell[5] / 1000, cell[5] % 1000);
				}
			}
		}
		return dgn;
	}

	// A new cave for a random map: a random walk carves it out of rock; its way out leads back where the party came from.
	public created_rdm_mapClass create_random_dungeon(int exitmap, int exitx, int exity) {
		// The cave is a 15 by 15 grid of rock '%', and the walk starts at its centre (7, 7),
		// marked '<'.
		int size = 15;
		char[,] cells = new char[size, size];
		for (int x = 0; x < size; x++) {
			for (int y = 0; y < size; y++) {
				cells[x, y] = '%';
			}
		}
		int cx = size / 2;
		int cy = size / 2;
		List<Int2> carved = new List<Int2>();
		carved.Add(new Int2(cx, cy));
		cells[cx, cy] = '<';
		// The walk takes 90 random steps, and each position is clamped to 1..13, so the outer ring
		// stays rock. Only a tile turned from rock to floor ':' for the first time is added to
		// carved, in the order reached; a step onto ground that is already carved moves the walker
		// without adding anything.
		for (int step = 0; step < 90; step++) {
			int dir = Random.Range(0, 4);
			if (dir == 0) { cx++; } else if (dir == 1) { cx--; } else if (dir == 2) { cy++; } else { cy--; }
			cx = Mathf.Max(1, Mathf.Min(size - 2, cx));
			cy = Mathf.Max(1, Mathf.Min(size - 2, cy));
			if (cells[cx, cy] == '%') {
				cells[cx, cy] = ':';
				carved.Add(new Int2(cx, cy));
			}
		}
		// The chest goes on the last newly carved tile, and only when at least three tiles exist,
		// so it never replaces the '<' at carved[0].
		if (carved.Count > 2) {
			cells[carved[carved.Count - 1].x, carved[carved.Count - 1].y] = 'C';
		}
		string[] rows = new string[size];
		for (int y = 0; y < size; y++) {
			string row = string.Empty;
			for (int x = 0; x < size; x++) {
				// Writing cells[x, size-1-y] into row y cancels the flip in build_layers, so
				// cells[x, y] lands at world (200 + x, 200 + y).
				row += cells[x, size - 1 - y];
			}
			rows[y] = row;
		}
		int start_x = 200;
		int start_y = 200;
		created_rdm_mapClass dgn = build_layers(start_x, start_y, rows, new Dictionary<Int2, TileInfo>());
		// The exit sits on the '<' tile. The party starts on the first tile carved after it, or on
		// the '<' itself if the walk carved nothing.
		dgn.exit = new TeleportpointClass(start_x + carved[0].x, start_y + carved[0].y, true, "LEAVE", exitx, exity, exitmap);
		dgn.party_start = new Int2(start_x + carved[0].x, start_y + carved[0].y);
		if (carved.Count > 1) {
			dgn.party_start = new Int2(start_x + carved[1].x, start_y + carved[1].y);
		}
		return dgn;
	}
}
