using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

public class SceneManagement : MonoBehaviour {
	public GameObject DM;
	public string key_state = "*** safety"; //which view the keyboard keys act in
	public bool avoid_visual_flipping;
	Dictionary<string, bool> active_keys = new Dictionary<string, bool>();
	string next_key_state = string.Empty;
	float next_key_state_time;
	const float slow_key_delay = 0.3f;

	// The game's start: every component is initiated once, in the order they depend on each other.
	void Start () {
		DM.GetComponent<ImageReferencer>().initiate_my_stuff();
		DM.GetComponent<WikiManager>().initiate_my_stuff();
		DM.GetComponent<MonsterReferencer>().initiate_my_stuff();
		DM.GetComponent<ItemReferencer>().initiate_my_stuff();
		DM.GetComponent<ItemCreator>().initiate_my_stuff();
		DM.GetComponent<InsigniaCreator>().initiate_my_stuff();
		DM.GetComponent<SkillReferencer>().initiate_my_stuff();
		DM.GetComponent<SpellReferencer>().initiate_my_stuff();
		DM.GetComponent<WeaponactionsReferencer>().initiate_my_stuff();
		DM.GetComponent<NameReferencer>().initiate_my_stuff();
		DM.GetComponent<Gamedata>().initiate_my_stuff();
		DM.GetComponent<Gamedata>().new_game();
		DM.GetComponent<TileParameters>().initiate_my_stuff();
		DM.GetComponent<MapData>().initiate_my_stuff();
		DM.GetComponent<NPCReferencer>().initiate_my_stuff();
		DM.GetComponent<QuestReferencer>().initiate_my_stuff();
		GetComponent<CreditsHandler>().initiate_my_stuff();
		GetComponent<HelpHandler>().initiate_my_stuff();
		Fight.GetComponent<FightSceneManagement>().initiate_my_stuff();
		Fight.SetActive(false);
		GetComponent<InventoryScreenHandler>().initiate_my_stuff();
		InventoryCanvas.SetActive(false);
	}

	void Update () {
		if (next_key_state.Equals(string.Empty) == false && Time.time >= next_key_state_time) {
			key_state = next_key_state;
			next_key_state = string.Empty;
		}
	}

	public void change_key_state(string newstate) {
		next_key_state = string.Empty;
		key_state = newstate;
	}

	// The keys stay dead for a moment, so a key press that changed the view does not act again in the new one.
	public void slow_change_key_state(string newstate) {
		key_state = "*** transition";
		next_key_state = newstate;
		next_key_state_time = Time.time + slow_key_delay;
	}

	public void set_safety_key_state() {
		change_key_state("*** safety");
	}

	public void change_key_active(string keyname, bool active) {
		active_keys[keyname] = active;
	}

	public GameObject World; //root of the world view
	public GameObject Fight; //root of the fight view
	public GameObject InventoryCanvas;

	// Opens the inventory over the world or the fight; return_from_inventory goes back to the view it came from.
	public void go_to_inventory(bool shop_here, bool loot_here, bool was_I_in_fight) {
		World.SetActive(false);
		Fight.SetActive(false);
		InventoryCanvas.SetActive(true);
		GetComponent<InventoryScreenHandler>().change_player_and_initiate_stats_view(0, shop_here, loot_here, false, was_I_in_fight);
	}

	public void return_from_inventory() {
		InventoryCanvas.SetActive(false);
		if (GetComponent<InventoryScreenHandler>().am_I_in_fight) {
			Fight.SetActive(true);
			slow_change_key_state("fightturn view");
		} else {
			World.SetActive(true);
			slow_change_key_state("walk view");
		}
	}

	// From the world into a fight with the monster groups it hands over (see FightSceneManagement.start_fight).
	public void go_to_fight_scene(List<int> mgrouptype_indices, List<int> spawner_origins, bool sp_regen, List<int> obstacle_chances, Int2 floor_tile, Int2 feature_tile, Int2 location_tile) {
		World.SetActive(false);
		Fight.SetActive(true);
		Fight.GetComponent<FightSceneManagement>().start_fight(mgrouptype_indices, spawner_origins, sp_regen, obstacle_chances, floor_tile, feature_tile, location_tile);
	}

	// A lost fight: back to the world, whose death handling takes over.
	public void return_from_lost_fight() {
		Fight.SetActive(false);
		World.SetActive(true);
		slow_change_key_state("walk view");
	}
}
