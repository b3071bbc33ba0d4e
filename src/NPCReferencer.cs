using UnityEngine;
using System.Collections.Generic;
using anon;

public class NPCReferencer : MonoBehaviour {
	public List<NPCclass> NPCs_data = new List<NPCclass>();
	ItemCreator item_creator;
	ItemReferencer item_ref;

	public void initiate_my_stuff() {
		item_creator = GetComponent<ItemCreator>();
		item_ref = GetComponent<ItemReferencer>();
		NPCs_data = new List<NPCclass>();
		NPCclass parnosz = add_NPC(0, 1, 9, 8, 0, "Parnosz", "an old man leaning on a staff",
			"Back on your feet, I see. Take this key, it opens the store house by the road. And should you ever lose your way, call for me: I will bring you to shelter.");
		parnosz.quests_opened_on_talk.Add(61);
		parnosz.quests_opened_on_talk.Add(38);
		NPCclass trader = add_NPC(0, 2, 21, 8, 1, "Ysolde", "a woman in green robes behind a cart of wares",
			"The druids greet you. Our stones remember whoever reads them. Now, what can I sell you?");
		trader.quests_opened_on_talk.Add(39);
		trader.shop = new NPCclass.shopstats();
		trader.shop.prohibit_sell = false;
		trader.shop.buy_percent = 40;
		trader.shop.id_percent = 20;
		trader.shop.id_able_itemclasses.Add("ring");
		trader.shop.id_able_itemclasses.Add("amulet");
		trader.shop.shopitems.Add(new_item("quarterstaff", "fine"));
		trader.shop.shopitems.Add(new_item("leather boots", "normal"));
		trader.shop.shopitems.Add(new_item("bone amulet", "normal"));
	}

	NPCclass add_NPC(int map, int id, int x, int y, int picture, string name, string appearance, string hello) {
		NPCclass npc = new NPCclass();
		npc.mapid = map;
		npc.npcid = id;
		npc.posx = x;
		npc.posy = y;
		npc.pic = picture;
		npc.displayname = name;
		npc.appearance_if_never_spoken_to = appearance;
		npc.greeting = hello;
		NPCs_data.Add(npc);
		return npc;
	}

	Itemclass new_item(string itemname, string condition) {
		return item_creator.create_item(item_ref.index_of_baseitem(itemname), condition, true);
	}

	public NPCclass give_NPC(int mapid, int npcid) {
		for (int i = 0; i < NPCs_data.Count; i++) {
			if (NPCs_data[i].mapid == mapid && NPCs_data[i].npcid == npcid) {
				return NPCs_data[i];
			}
		}
		Debug.LogError("no NPC " + npcid + " in map " + mapid);
		return null;
	}

	public int max_NPCid_in_map(int mapid) {
		int maxid = -1;
		for (int i = 0; i < NPCs_data.Count; i++) {
			if (NPCs_data[i].mapid == mapid) {
				maxid = Mathf.Max(maxid, NPCs_data[i].npcid);
			}
		}
		return maxid;
	}
}
