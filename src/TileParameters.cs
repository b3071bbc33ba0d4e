/*
 * Keeps a table of tile descriptions and two lists of tiles that stop walking or sight, all keyed
 * by set × 1000 + tile. initiate_my_stuff fills them through add_tile, and the three public
 * queries read them with the same key.
 */
using UnityEngine;
using System.Collections.Generic;

// What the map's tiles are: the words LOOK uses for them and whether they stop walking or sight.
public class TileParameters : MonoBehaviour {
	/// <summary>
	/// Key example: set 2, tile 3 → 2003. Keys stay distinct only while tile numbers are below
	/// 1000.
	/// </summary>
	Dictionary<int, string> descriptions = new Dictionary<int, string>(); //by set*1000+tile
	List<int> walk_blockers = new List<int>();
	List<int> sight_blockers = new List<int>();

	public void initiate_my_stuff() {
		// Rebuilds all three collections from scratch, so a second call does not duplicate entries
		// in the blocker lists.
		descriptions = new Dictionary<int, string>();
		walk_blockers = new List<int>();
		sight_blockers = new List<int>();
		//       set, tile, description, blocks walking, blocks sight
		add_tile(1, 0, string.Empty, false, false); //grass
		add_tile(1, 1, string.Empty, false, false); //path
		add_tile(1, 2, string.Empty, false, false); //stone floor
		add_tile(1, 3, "still water", true, false);
		add_tile(1, 4, string.Empty, false, false); //cave floor
		add_tile(2, 0, "a tall tree", true, true);
		add_tile(2, 1, "a stone wall", true, true);
		add_tile(2, 2, "an iron gate", true, false);
		add_tile(2, 3, "a wall of rock", true, true);
		add_tile(2, 4, "a door", false, false); //whether it is locked is the door layer's matter
		add_tile(2, 5, "a chest", true, false);
		add_tile(3, 0, "a wooden sign", true, false);
		add_tile(3, 1, "a fountain", true, false);
		add_tile(3, 2, "a mana shrine", true, false);
		add_tile(3, 3, "a lever", true, false);
		add_tile(3, 4, "an old druid monument", true, false);
		add_tile(3, 5, "a way down", false, false);
		add_tile(3, 6, "a way up", false, false);
		add_tile(3, 7, "a circle of stones", false, false);
		add_tile(3, 8, "a power node", true, false);
	}

	void add_tile(int set, int tile, string description, bool blocks_walking, bool blocks_sight) {
		// Assigning by index lets a later call for the same tile overwrite its description, while
		// the blocker lists would gain a second copy of the key.
		descriptions[set * 1000 + tile] = description;
		if (blocks_walking) walk_blockers.Add(set * 1000 + tile);
		if (blocks_sight) sight_blockers.Add(set * 1000 + tile);
	}

	public string give_tile_description(int set, int tile) {
		// A tile never registered logs a warning and gets an empty description; the two blocking
		// queries below return false for it without any warning.
		if (descriptions.ContainsKey(set * 1000 + tile)) {
			return descriptions[set * 1000 + tile];
		}
		Debug.LogWarning("no tile parameters for set " + set + ", tile " + tile);
		return string.Empty;
	}

	public bool does_tile_block_walking(int set, int tile) {
		return walk_blockers.Contains(set * 1000 + tile);
	}

	public bool does_tile_block_sight(int set, int tile) {
		return sight_blockers.Contains(set * 1000 + tile);
	}
}
