using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

public class SceneManagement : MonoBehaviour {
	public GameObject DM;
	public string key_state = "*** safety"; //which view the keyboard keys act in
	public bool avoid_visual_flipping;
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
		DM.GetComponent<SaveLoadScript>().load_overarching_data();
		GetComponent<PopupManager>().initiate_my_stuff();
		NPCDialoguePanel.SetActive(false);
		CinematicPanel.SetActive(false);
		World.GetComponent<WorldInput>().initiate_my_stuff();
		World.GetComponent<WorldInput>().start_new_game();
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

	// which keyboard keys answer: the host has no keyboard, so none is kept
	public void change_key_active(string keyname, bool active) {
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
			World.GetComponent<WorldInput>().return_to_map();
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
		World.GetComponent<WorldInput>().return_after_lost_fight();
		slow_change_key_state("walk view");
	}

	// ---- the world's views: NPC dialogue, cinematics, display settings
	public GameObject NPCDialoguePanel;
	public GameObject NPCNameText;
	public GameObject NPCGreetingText;
	public GameObject NPCShopBtn;
	public GameObject CinematicPanel;
	public GameObject CinematicText;
	public bool force_boring_text; //no growing texts
	public bool scale_map_performance; //the map view's zoom follows how fast the device drew it
	public bool show_delay_popup; //tells how long the map view took
	NPCclass NPC_talking;

	// -1: as fast as the device can
	public void set_framerate(int fps) {
		Application.targetFrameRate = fps;
	}

	// The NPC greets the party and is known from now on; what it teaches opens its quests. A shopkeeper offers its shop.
	public void go_to_NPCdialogue(int npcid) {
		Partyclass party = DM.GetComponent<Gamedata>().party_data;
		NPC_talking = DM.GetComponent<NPCReferencer>().give_NPC(party.currentmap, npcid);
		if (NPC_talking == null) {
			World.GetComponent<WorldInput>().return_to_map();
			return;
		}
		party.record_NPC_as_known(party.currentmap, npcid);
		for (int i = 0; i < NPC_talking.quests_opened_on_talk.Count; i++) {
			if (party.what_is_queststatus(NPC_talking.quests_opened_on_talk[i]).Equals("unknown")) {
				party.register_new_quest_and_timestamp(NPC_talking.quests_opened_on_talk[i]);
			}
		}
		NPCNameText.GetComponent<UnityEngine.UI.Text>().text = NPC_talking.displayname.ToUpper();
		NPCGreetingText.GetComponent<UnityEngine.UI.Text>().text = NPC_talking.greeting;
		NPCShopBtn.SetActive(NPC_talking.shop != null);
		NPCDialoguePanel.SetActive(true);
		change_key_state("NPC view");
	}

	public void NPCshop_clicked() {
		if (NPC_talking == null || NPC_talking.shop == null) {
			Debug.LogError("no shop to open");
			return;
		}
		NPCDialoguePanel.SetActive(false);
		GetComponent<InventoryScreenHandler>().hand_over_shop(NPC_talking.shop);
		go_to_inventory(true, false, false);
	}

	public void leave_NPCdialogue() {
		NPCDialoguePanel.SetActive(false);
		World.GetComponent<WorldInput>().return_to_map();
	}

	public void go_to_Wortasarrival() {
		CinematicText.GetComponent<UnityEngine.UI.Text>().text = "The stones hum and the world turns white. When your eyes clear, Worta's fires burn before you: you have arrived.";
		CinematicPanel.SetActive(true);
		set_safety_key_state();
	}

	public void end_Wortasarrival() {
		CinematicPanel.SetActive(false);
		change_key_state("walk view");
		World.GetComponent<WorldInput>().teleport_after_cinematic();
	}
}
