using UnityEngine;
using System.Collections.Generic;

// What a map looks like once its quests reach a state: applied on entering the map and after a trigger switch.
public class mapentryimpactclass {
	public List<int> quests_that_are_requirements_to_be_ungiven = new List<int>();
	public List<int> quests_that_are_requirements_to_be_open = new List<int>();
	public List<int> quests_that_are_requirements_to_be_completed_but_unrewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_rewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_UNrewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_completed_or_rewarded = new List<int>();
	public List<int> quests_that_are_requirements_to_be_NOT_completed_or_rewarded = new List<int>();
	public List<int> quests_this_rewards = new List<int>();
	public List<int> quests_this_completes = new List<int>();
	public List<int> quests_this_starts = new List<int>();
	public bool deactivate_spawners;
	public List<int> deactivate_what_spawners = new List<int>();
	public bool changes_tiles;
	public List<string> tiles_it_removes = new List<string>(); //layer x X x Y
	public List<string> tiles_it_sets = new List<string>(); //layer x X x Y x set x tile
	public bool removes_teleportpoints;
	public List<string> teleports_it_removes = new List<string>(); //X@Y
	public bool adds_teleportpoints;
	public List<string> teleports_it_adds = new List<string>(); //X@Y@dark@designation@targetX@targetY@targetMap
	public bool adds_lightsources;
	public List<string> lightsources_it_adds = new List<string>(); //X x Y x intensity
}
