using UnityEngine;
using System.Collections.Generic;
using SpriteTile;

// What a chest or a random find holds. For a chest difficulty_to_get is its lock (0: not locked), for a random find how hard it is to notice.
public class treasureclass {
	public int difficulty_to_get;
	public int gold;
	public List<string> items = new List<string>(); //base item name@condition
	public List<Int2> spellbooks = new List<Int2>(); //x: the book's class, y: its spellbook id

	public treasureclass(int difficulty, int thegold, List<string> theitems, List<Int2> books) {
		difficulty_to_get = difficulty;
		gold = thegold;
		items = theitems;
		spellbooks = books;
	}
}
