/*
 * Holds one item type's fixed stats: name, class and subclass, value, picture, damage range,
 * attack range, three armour values and the strength and dexterity needed. The longer constructor
 * chains to the shorter one and then sets both requirements; with the shorter one they stay 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class baseitemclass {
	public string itemname;
	public string item_class;
	public string subclass;
	public int value;
	public int picture; //index into ImageReferencer.item_pics
	public int dam_min;
	public int dam_max;
	public int attackrange;
	public int AC_slice;
	public int AC_pierce;
	public int AC_bludg;

	public baseitemclass(string name, string iclass, string sub, int val, int pic, int dmin, int dmax, int range, int acslice, int acpierce, int acbludg) {
		itemname = name;
		item_class = iclass;
		subclass = sub;
		value = val;
		picture = pic;
		dam_min = dmin;
		dam_max = dmax;
		attackrange = range;
		AC_slice = acslice;
		AC_pierce = acpierce;
		AC_bludg = acbludg;
	}

	public int req_STR; //strength needed to equip the item
	public int req_DEX; //dexterity needed to equip the item

	public baseitemclass(string name, string iclass, string sub, int val, int pic, int dmin, int dmax, int range, int acslice, int acpierce, int acbludg, int reqstr, int reqdex)
		: this(name, iclass, sub, val, pic, dmin, dmax, range, acslice, acpierce, acbludg) {
		req_STR = reqstr;
		req_DEX = reqdex;
	}
}
