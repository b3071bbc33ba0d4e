using UnityEngine;
using System.Collections.Generic;

public class monsterspawnerclass {
	public int posx;
	public int posy;
	public string mgroupname; //MonsterReferencer group name
	public int spawnchance; //in 1000, each turn
	public int max_groups_at_once;
	public int maxever_spawnedgroups; //once this many groups of it were killed, it stays empty

	public monsterspawnerclass(int x, int y, string groupname, int chance, int atonce, int maxever) {
		posx = x;
		posy = y;
		mgroupname = groupname;
		spawnchance = chance;
		max_groups_at_once = atonce;
		maxever_spawnedgroups = maxever;
	}
}
