using UnityEngine;
using System.Collections.Generic;

// What an insignia of one kind may come with: InsigniaCreator.create_insignia rolls each boost wish.
public class Insignialootclass {
	public string insigniatype; //"geomancer": the base item "geomancer insignia"
	public int dropchance; //in 100, for whoever hands this insignia out
	public List<boost_wish> boost_wishes = new List<boost_wish>();

	public class boost_wish {
		public int chance; //in 100, that the boost is on the insignia
		public string kind; //"random": a value from min to max; "any_small", "any_med": the boost's own small or medium range
		public int boost_index; //row of InsigniaCreator.boostnames, -1 for any boost
		public int min;
		public int max;

		public boost_wish(int thechance, string thekind, int boostindex, int themin, int themax) {
			chance = thechance;
			kind = thekind;
			boost_index = boostindex;
			min = themin;
			max = themax;
		}

		public boost_wish(int thechance, string thekind) : this(thechance, thekind, -1, 0, 0) {
		}
	}

	public Insignialootclass(string thetype, int thedropchance, boost_wish[] wishes) {
		insigniatype = thetype;
		dropchance = thedropchance;
		boost_wishes.AddRange(wishes);
	}
}
