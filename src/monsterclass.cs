/*
 * Plain data for one monster type: names, hit and spell points, stats, armour, resistances, loot,
 * experience, flight and its actions, all set from outside. actions starts empty;
 * fightunitClass.recharges keeps one entry per action in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

public class monsterclass {
	public int mon_id;
	public int pic_id;
	public string mon_name;
	public string mon_pluralname;
	public string sentencename;
	public string bigsentencename;
	public string thirdpersonname;

	public int hp_min;
	public int hp_max;
	public int hp_regen;
	public int hp_read_difficulty;
	public bool does_it_bleed;
	public bool is_it_an_undead;
	public int sp_min;
	public int sp_max;
	public int sp_regen;

	public int str;
	public int speed;
	public int AC_slice;
	public int AC_pierce;
	public int AC_bludg;
	public int evade;

	public int mon_reselec;
	public int mon_resfire;
	public int mon_rescold;
	public int mon_resmagic;
	public int mon_respoison;
	public int mon_resdrain;
	public int mon_resstone;
	public int mon_rescrit;
	public int mon_ressleep;
	public int mon_resparal;

	public int chance_anygold_found;
	public int gold_min;
	public int gold_max;
	public int loot_mincount;
	public int loot_maxcount;
	public int loot_chancebyitem;
	public int exp;

	public string flee_verb;
	public int flee_considered_at_hp_percent;
	public int flee_chance;
	public int flee_hpcrit;

	public List<monsteraction> actions = new List<monsteraction>();
}
