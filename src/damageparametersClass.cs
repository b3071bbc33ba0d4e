using UnityEngine;
using System.Collections.Generic;

// What one hit does: damage ranges by kind and the chances of its side effects.
public class damageparametersClass {
	public int actor_id; //the hitter: monster id, or for a hit on a monster player 0-5 / ally 6+
	public int target_id; //the one hit: player 0-5 / ally 6+, or a monster id
	public int dam_slice_min;
	public int dam_slice_max;
	public int dam_pierce_min;
	public int dam_pierce_max;
	public int dam_bludg_min;
	public int dam_bludg_max;
	public int dam_elec_min;
	public int dam_elec_max;
	public int dam_fire_min;
	public int dam_fire_max;
	public int dam_cold_min;
	public int dam_cold_max;
	public int cold_freeze; //percent of speed the cold takes
	public int dam_drain_min;
	public int dam_drain_max;
	public int dam_magic_min;
	public int dam_magic_max;
	public int dam_poison_min;
	public int dam_poison_max;
	public int crit_chance;
	public int cut_chance; //bleeding
	public int stun_chance;
	public int stun_strength; //weighed against the target's strength
	public int paralyse_chance;
	public int paralyse_strength; //time the target loses
	public int lifesteal_percentage;
	public int undead_boost;
	public bool exempt_from_undead_boosts;
	public bool just_short_dam_message;
	public string verb_for_fightmessage = "hits";
	public bool particles_wanted_for_elemental_hit = true;
	public bool sound_wanted_for_elemental_hit = true;
	public bool sound_wanted_for_physical_hit = true;
}
