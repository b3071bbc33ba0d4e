/*
 * Describes one kind of monster group: picture, movement and sight values, its main and optional
 * second monster type with their min and max numbers, boss flag, first-strike chance and display
 * name. The three constructors chain, each longer one calling the previous and then setting one
 * more field, so bonus_gold stays 0 and summoned_pair stays false when the shorter ones are used.
 * There is no validation; every value is stored as passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class mgroupclass {
	public string groupname;
	public int mgroup_pic;
	public int flying; //chance in 1000 that the group moves on a turn; flying 0 makes it immobile.
	public int sightrange;
	public int quietness;
	public int wander_chance;
	public int maintype;
	public int maintype_min;
	public int maintype_max;
	public int secondtype_chance; //in 1000
	public int secondtype;
	public int secondtype_min;
	public int secondtype_max;
	public bool is_boss;
	public int firststrike_chance;
	public string displayname;
	public int bonus_gold;
	public bool summoned_pair;

	/// <summary>
	/// The arguments are stored in their order: groupname through displayname.
	/// </summary>
	public mgroupclass(string name, int pic, int flyingchance, int sight, int quiet, int wander,
		int mtype, int mmin, int mmax, int stypechance, int stype, int smin, int smax,
		bool boss, int firststrike, string display) {
		groupname = name;
		mgroup_pic = pic;
		flying = flyingchance;
		sightrange = sight;
		quietness = quiet;
		wander_chance = wander;
		maintype = mtype;
		maintype_min = mmin;
		maintype_max = mmax;
		secondtype_chance = stypechance;
		secondtype = stype;
		secondtype_min = smin;
		secondtype_max = smax;
		is_boss = boss;
		firststrike_chance = firststrike;
		displayname = display;
	}

	public mgroupclass(string name, int pic, int flyingchance, int sight, int quiet, int wander,
		int mtype, int mmin, int mmax, int stypechance, int stype, int smin, int smax,
		bool boss, int firststrike, string display, int goldbonus)
		: this(name, pic, flyingchance, sight, quiet, wander, mtype, mmin, mmax, stypechance, stype, smin, smax, boss, firststrike, display) {
		// Set after the chained constructor has stored the other sixteen values.
		bonus_gold = goldbonus;
	}

	public mgroupclass(string name, int pic, int flyingchance, int sight, int quiet, int wander,
		int mtype, int mmin, int mmax, int stypechance, int stype, int smin, int smax,
		bool boss, int firststrike, string display, int goldbonus, bool pair)
		: this(name, pic, flyingchance, sight, quiet, wander, mtype, mmin, mmax, stypechance, stype, smin, smax, boss, firststrike, display, goldbonus) {
		// Set last; bonus_gold comes from the middle constructor.
		summoned_pair = pair;
	}
}
