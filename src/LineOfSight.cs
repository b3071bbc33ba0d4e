using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

// What the party sees: tiles in a clear line from it, near enough for its own light or lit by a light source.
public class LineOfSight : MonoBehaviour {
	public bool light_array_initiated;
	public List<LightsourceClass> lightsources = new List<LightsourceClass>();
	public int own_light = 3; //how many tiles far the party sees by its own light
	HashSet<Int2> lit_tiles = new HashSet<Int2>();
	HashSet<Int2> visible_tiles = new HashSet<Int2>();
	WorldInput world;
	const int farthest_sight = 12;

	public void initiate_my_stuff() {
		world = GetComponent<WorldInput>();
	}

	public void initiate_lightarray() {
		lit_tiles = new HashSet<Int2>();
		for (int i = 0; i < lightsources.Count; i++) {
			LightsourceClass light = lightsources[i];
			for (int dx = -light.intensity; dx <= light.intensity; dx++) {
				for (int dy = -light.intensity; dy <= light.intensity; dy++) {
					lit_tiles.Add(new Int2(light.posx + dx, light.posy + dy));
				}
			}
		}
		light_array_initiated = true;
	}

	// Whatever the party sees becomes known land of the map.
	public void initiate_visibility_from_position(int x, int y) {
		if (!light_array_initiated) initiate_lightarray();
		visible_tiles = new HashSet<Int2>();
		Int2 from = new Int2(x, y);
		HashSet<Int2> knowledge = world.party.mapknowledge[world.party.currentmap];
		for (int dx = -farthest_sight; dx <= farthest_sight; dx++) {
			for (int dy = -farthest_sight; dy <= farthest_sight; dy++) {
				Int2 pos = new Int2(x + dx, y + dy);
				if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) > own_light && !lit_tiles.Contains(pos)) continue;
				if (Tile.GetTile(pos, 0).tile == -1 || !line_is_clear(from, pos)) continue;
				visible_tiles.Add(pos);
				knowledge.Add(pos);
			}
		}
	}

	// Bresenham's line: every tile between the two ends must let sight through.
	bool line_is_clear(Int2 from, Int2 to) {
		if (from == to) return true;
		int dx = Mathf.Abs(to.x - from.x);
		int dy = -Mathf.Abs(to.y - from.y);
		int sx = 1;
		if (from.x > to.x) sx = -1;
		int sy = 1;
		if (from.y > to.y) sy = -1;
		int err = dx + dy;
		int x = from.x;
		int y = from.y;
		while (true) {
			int e2 = 2 * err;
			if (e2 >= dy) { err += dy; x += sx; }
			if (e2 <= dx) { err += dx; y += sy; }
			if (x == to.x && y == to.y) return true;
			if (world.blocks_sight(new Int2(x, y))) return false;
		}
	}

	public bool is_this_tile_visible(Int2 pos) {
		return visible_tiles.Contains(pos);
	}

	// The map view: land the party never saw is covered (layer 15), the party and the known ways out are marked (layer 13).
	public void mask_wholemap_as_minimap_using_knowledge(HashSet<Int2> knowledge, bool show_everything, int partyx, int partyy, List<Int2> teleportpoints) {
		created_rdm_mapClass layers = world.current_layers;
		int width = layers.tiledata["layer0_tiledata"].Count;
		int height = layers.tiledata["layer0_tiledata"][0].Count;
		for (int x = layers.start_x; x < layers.start_x + width; x++) {
			for (int y = layers.start_y; y < layers.start_y + height; y++) {
				Int2 pos = new Int2(x, y);
				if (show_everything || knowledge.Contains(pos)) {
					Tile.DeleteTile(pos, 15);
				} else {
					Tile.SetTile(pos, 15, 11, 192);
				}
			}
		}
		for (int i = 0; i < teleportpoints.Count; i++) {
			if (show_everything || knowledge.Contains(teleportpoints[i])) Tile.SetTile(teleportpoints[i], 13, 11, 194);
		}
		Tile.SetTile(new Int2(partyx, partyy), 13, 11, 0);
	}

	public void add_mapnotes_to_map(Dictionary<Int2, string> notes) {
		foreach (KeyValuePair<Int2, string> note in notes) {
			Tile.SetTile(note.Key, 13, 11, 193);
		}
	}
}
