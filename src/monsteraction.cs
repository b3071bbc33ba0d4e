/*
 * Plain data for one monster action; it has no constructor, so every field is set from outside.
 * The lists and strings start empty rather than null, so they can be read or added to without null
 * checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class monsteraction {
	public string type;
	public int distance_to_any_enemy_min;
	public int distance_to_any_enemy_max;
	public string other_condition;
	public int mana_required;
	public int chance_if_possible;
	public int timecost_relevant_to_basespeed;
	public string target_condition_displaytext = string.Empty;
	public int output_id;
	public int output_min;
	public int output_max;
	public List<string> output_type = new List<string>();
	public int action_limit;
	public List<string> damages = new List<string>();
	public int recharge_needed;
	public int recharge_start_at_fightcommence_min;
	public int recharge_start_at_fightcommence_max;
	public int accuracy;
	public bool lineofsightneeded;
	public bool playerimpactshown;
	public int dam_range_max;
	public bool show_a_skull;
	public string soundid = string.Empty;
	public string actiontext = string.Empty;
}
