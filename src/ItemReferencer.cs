/*
 * Holds the table of base items that ItemCreator copies from, where each row's position in
 * items_data is its id. index_of_baseitem turns an item name into that id. initiate_my_stuff must
 * run before either lookup, because it replaces the list with the filled table.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemReferencer : MonoBehaviour {
	public List<baseitemclass> items_data = new List<baseitemclass>(); //row i is base item id i (Itemclass.item_ID)

	public void initiate_my_stuff() {
		// Rows are read by position, so inserting or reordering rows changes the id of every later
		// item and of any existing Itemclass.item_ID; new rows keep the older ids only when
		// appended at the end. Three rows pass two more arguments than the others, the STR/DEX
		// needs named in the column comment.
		items_data = new List<baseitemclass>{
			//                name,                 class,      subclass,   value, pic, dmin, dmax, range, AC slice/pierce/bludg, STR/DEX needed
			new baseitemclass("short sword",        "1h blade", string.Empty, 30,  0,   2,  6,  1,  0,  0,  0),
			new baseitemclass("long sword",         "1h blade", string.Empty, 80,  1,   3,  8,  1,  0,  0,  0),
			new baseitemclass("battle axe",         "2h axe",   string.Empty, 120, 2,   4, 12,  1,  0,  0,  0, 14,  0),
			new baseitemclass("mace",               "1h blunt", string.Empty, 60,  3,   3,  7,  1,  0,  0,  0),
			new baseitemclass("quarterstaff",       "staff",    string.Empty, 20,  4,   2,  6,  1,  0,  0,  2),
			new baseitemclass("short bow",          "ranged",   "bow",        70,  5,   2,  7,  6,  0,  0,  0, 10, 13),
			new baseitemclass("sling",              "ranged",   "sling",      25,  6,   1,  5,  5,  0,  0,  0,  0, 12),
			new baseitemclass("dagger",             "1h blade", string.Empty, 15,  7,   1,  4,  1,  0,  0,  0),
			new baseitemclass("main gauche",        "offhand",  string.Empty, 45,  8,   1,  3,  1,  3,  3,  0,  0, 12),
			new baseitemclass("wooden shield",      "shield",   string.Empty, 25,  9,   0,  0,  0,  8,  8,  5),
			new baseitemclass("leather armor",      "armor",    string.Empty, 40,  10,  0,  0,  0,  8,  6,  6),
			new baseitemclass("chain mail",         "armor",    string.Empty, 150, 11,  0,  0,  0, 18, 12, 10, 13,  0),
			new baseitemclass("leather cap",        "helm",     string.Empty, 15,  12,  0,  0,  0,  3,  3,  2),
			new baseitemclass("cloth cape",         "cape",     string.Empty, 10,  13,  0,  0,  0,  1,  1,  1),
			new baseitemclass("leather boots",      "boots",    string.Empty, 15,  14,  0,  0,  0,  2,  2,  1),
			new baseitemclass("leather gloves",     "gloves",   string.Empty, 12,  15,  0,  0,  0,  2,  1,  1),
			new baseitemclass("leather belt",       "belt",     string.Empty, 10,  16,  0,  0,  0,  1,  1,  1),
			new baseitemclass("copper ring",        "ring",     string.Empty, 50,  17,  0,  0,  0,  0,  0,  0),
			new baseitemclass("bone amulet",        "amulet",   string.Empty, 60,  18,  0,  0,  0,  0,  0,  0),
			new baseitemclass("geomancer insignia", "insignia", string.Empty, 200, 19,  0,  0,  0,  0,  0,  0)
		};
	}

	/// <summary>
	/// Linear scan that returns the first row whose name matches exactly; Equals is case-sensitive.
	/// </summary>
	public int index_of_baseitem(string itemname) {
		for (int i = 0; i < items_data.Count; i++) {
			if (items_data[i].itemname.Equals(itemname)) {
				return i;
			}
		}
		// An unknown name logs an error and returns 0, which is also the id of "short sword", so a
		// caller cannot tell a miss from that row by the result.
		Debug.LogError("item name " + itemname + " not in item_ref data. using item 0");
		return 0;
	}
}
