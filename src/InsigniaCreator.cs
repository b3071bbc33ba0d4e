/*
 * Rolls random boosts onto a new insignia item. initiate_my_stuff fills three parallel lists by
 * index: the boost name, the top of its small range and the top of its medium range.
 * create_insignia makes the base item named after the loot's type and checks each wish for a
 * chance hit, a boost index and a value.
 */
using UnityEngine;
using System.Collections.Generic;
using anon;

public class InsigniaCreator : MonoBehaviour {
	// the boosts an insignia can carry (names as Gamedata.calculate_playerstats reads them), with the top of their small and medium range
	public List<string> boostnames = new List<string>();
	public List<int> boost_small_max = new List<int>();
	public List<int> boost_med_max = new List<int>();
	ItemCreator item_creator;
	ItemReferencer item_ref;

	public void initiate_my_stuff() {
		item_creator = GetComponent<ItemCreator>();
		item_ref = GetComponent<ItemReferencer>();
		// Rebuilding the lists on each call keeps repeated setup from doubling entries, and it
		// replaces any values set in the inspector.
		boostnames = new List<string>();
		boost_small_max = new List<int>();
		boost_med_max = new List<int>();
		add_boostkind("str", 1, 3);
		add_boostkind("dex", 1, 3);
		add_boostkind("speed", 3, 8);
		add_boostkind("evade", 3, 8);
		add_boostkind("acc", 3, 8);
		add_boostkind("crit", 1, 3);
		add_boostkind("hp", 5, 15);
		add_boostkind("sp", 3, 10);
		add_boostkind("armor", 3, 8);
		add_boostkind("resist elec", 5, 15);
		add_boostkind("resist fire", 5, 15);
		add_boostkind("resist cold", 5, 15);
		add_boostkind("resist poison", 5, 15);
		add_boostkind("resist magic", 5, 15);
		add_boostkind("resist drain", 5, 15);
		add_boostkind("resist paral", 5, 15);
		add_boostkind("resist crit", 5, 15);
		add_boostkind("vs undead", 10, 25);
	}

	void add_boostkind(string boostname, int smallmax, int medmax) {
		boostnames.Add(boostname);
		boost_small_max.Add(smallmax);
		boost_med_max.Add(medmax);
	}

	// A new insignia of the loot's type, carrying each wished boost that its chance grants.
	public Itemclass create_insignia(Insignialootclass loot, bool identified) {
		Itemclass insignia = item_creator.create_item(item_ref.index_of_baseitem(loot.insigniatype + " insignia"), "normal", identified);
		for (int i = 0; i < loot.boost_wishes.Count; i++) {
			Insignialootclass.boost_wish wish = loot.boost_wishes[i];
			// Random.Range(0, 100) gives 0-99, so chance 30 passes 30 times in 100; chance 100 or
			// more always passes, and 0 or less never does.
			if (Random.Range(0, 100) >= wish.chance) {
				continue;
			}
			int b = wish.boost_index;
			// A negative index silently becomes a random boost, while one that is too high is
			// logged first.
			if (b < 0 || b >= boostnames.Count) {
				if (b >= boostnames.Count) {
					Debug.LogError("not a valid insignia boost index: " + b + ". using a random boost");
				}
				b = Random.Range(0, boostnames.Count);
			}
			int boostvalue;
			if (wish.kind.Equals("random")) {
				// The integer Random.Range excludes its top, hence the +1: min 2 and max 5 yields
				// 2-5.
				boostvalue = Random.Range(wish.min, wish.max + 1);
			} else if (wish.kind.Equals("any_small")) {
				boostvalue = Random.Range(1, boost_small_max[b] + 1);
			} else if (wish.kind.Equals("any_med")) {
				// The medium range starts at the small top, so speed rolls 3-8 and can match a
				// small roll.
				boostvalue = Random.Range(boost_small_max[b], boost_med_max[b] + 1);
			} else {
				Debug.LogError("unsupported insignia boost kind: " + wish.kind);
				// A wish of an unknown kind adds nothing to the insignia.
				continue;
			}
			insignia.add_boost(boostnames[b], boostvalue);
		}
		return insignia;
	}
}
