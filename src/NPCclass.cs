using UnityEngine;
using System.Collections.Generic;
using anon;

public class NPCclass {
	public string displayname;
	public shopstats shop; //null when the NPC keeps no shop

	public class shopstats {
		public bool prohibit_sell; //the owner does not buy items
		public List<string> id_able_itemclasses = new List<string>(); //item classes the owner can identify
		public List<Itemclass> shopitems = new List<Itemclass>(); //what the owner sells
		public int buy_percent; //what the owner pays for an item, in percent of its value
		public int id_percent; //what identifying an item costs, in percent of its value
	}

	public int mapid;
	public int npcid; //its trigger on the NPC layer of its map
	public int posx;
	public int posy;
	public int pic; //tile of the NPC set
	public string appearance_if_never_spoken_to;
	public string greeting;
	public List<int> quests_opened_on_talk = new List<int>();
}
