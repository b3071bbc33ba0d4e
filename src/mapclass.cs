using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

// One map of MapData.map_data (the row index is the map id). The world plays on a fresh copy of it.
public class mapclass {
	public string mapdisplayname = string.Empty;
	public bool is_this_outdoor_map;
	public bool map_allows_for_sp_regen = true;
	public int maptimescale = 1; //added to the party's small time count each turn, 6 make one game turn
	public bool is_random_map; //its layers are made on first entry and kept in the party data
	public bool am_I_a_multispawned_map; //its spawners fill up again once the party stayed away a day
	public bool do_encounters_just_teleport;
	public string teleport_message = string.Empty;
	public Int2 where_to_teleport;
	public List<int> fight_obstacle_chances = new List<int>(); //percent for each obstacle kind in the fight arena
	public created_rdm_mapClass layers; //layers 0, 1, 4, 6 and 7 for DgnBuilder
	public Dictionary<Int2, TileInfo> entity_tiles = new Dictionary<Int2, TileInfo>(); //layer 2
	public Dictionary<Int2, int> look_ids = new Dictionary<Int2, int>(); //info tiles (layer 10) and their look id
	public Dictionary<int, string> look_texts = new Dictionary<int, string>();
	public Dictionary<int, int> look_quest_to_be_opened = new Dictionary<int, int>();
	public Dictionary<int, int> door_difficulties = new Dictionary<int, int>(); //door id: lock strength, or -questid for a key door
	public Dictionary<int, treasureclass> chest_specifics = new Dictionary<int, treasureclass>();
	public Dictionary<int, treasureclass> rdmfind_specifics = new Dictionary<int, treasureclass>();
	public List<int> secretpassage_difficulties = new List<int>(); //by the secret layer's trigger
	public List<TeleportpointClass> teleportpoints = new List<TeleportpointClass>();
	public List<LightsourceClass> lightsources = new List<LightsourceClass>();
	public List<monsterspawnerclass> monsterspawners = new List<monsterspawnerclass>();
	public List<usabletileclass> usable_tiles = new List<usabletileclass>();
	public Dictionary<int, triggerclass> trigger_specs = new Dictionary<int, triggerclass>();
	public List<mapentryimpactclass> impacts_on_mapentry = new List<mapentryimpactclass>();

	// The lists a visit changes (impacts add and remove teleport points and lights) are new; the rest is shared.
	public mapclass fresh_copy() {
		mapclass copy = (mapclass)MemberwiseClone();
		copy.teleportpoints = new List<TeleportpointClass>();
		for (int i = 0; i < teleportpoints.Count; i++) {
			TeleportpointClass tp = teleportpoints[i];
			TeleportpointClass newtp = new TeleportpointClass(tp.posx, tp.posy, tp.is_dark, tp.designation, tp.targetx, tp.targety, tp.targetmap);
			newtp.commence_cinematic = tp.commence_cinematic;
			copy.teleportpoints.Add(newtp);
		}
		copy.lightsources = new List<LightsourceClass>(lightsources);
		return copy;
	}
}
