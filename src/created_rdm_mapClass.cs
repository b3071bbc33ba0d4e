using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

public class created_rdm_mapClass {
	public int start_x;
	public int start_y;
	public Dictionary<string, List<List<int>>> tiledata = new Dictionary<string, List<List<int>>>(); //layer name to columns of encoded cells (1000000 + set*1000 + tile, -1 is empty)
	public TeleportpointClass exit; //a random dungeon's way back to where the party came from
	public Int2 party_start;
}
