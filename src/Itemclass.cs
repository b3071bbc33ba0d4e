using UnityEngine;
using System.Collections.Generic;

namespace anon {

	// One item the party owns: made by ItemCreator from a base item row of ItemReferencer.
	public class Itemclass {
		public int item_ID; //row of ItemReferencer.items_data
		public string itemname;
		public string item_class; //"1h blade", "armor", "ring", "insignia", ...
		public string subclass; //ranged weapons: "bow", "sling", "crossbow", "boomerang"; else string.Empty
		public int value;
		public string condition; //one of ItemCreator.conditions
		public string prefix = "<blank>";
		public string suffix = "<blank>";
		public int curse = -1; //-1 is no curse
		public string identified = "YES"; //"YES" or "NO"

		public int dam_min;
		public int dam_max;
		public int attackrange;
		public int AC_slice;
		public int AC_pierce;
		public int AC_bludg;

		// what the item adds to its bearer: boostnames[i] by boostvalues[i] (names as Gamedata.calculate_playerstats reads them)
		public List<string> boostnames = new List<string>();
		public List<int> boostvalues = new List<int>();

		public void add_boost(string boostname, int boostvalue) {
			boostnames.Add(boostname);
			boostvalues.Add(boostvalue);
		}
	}
}
