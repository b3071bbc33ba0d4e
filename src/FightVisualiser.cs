/*
 * No particles are drawn here; each public method passes a label and tile to show, which only logs
 * it.
 */
using UnityEngine;

// The fight's particle effects, one console line each.
public class FightVisualiser : MonoBehaviour {

	void show(string kind, int x, int y) {
		Debug.Log("particles: " + kind + " at " + x + "," + y);
	}

	public void show_particles_cold_timing_per_previous_instructions(int x, int y) { show("cold", x, y); }
	/// <summary>
	/// The label written for this one is "lightning", not "elec".
	/// </summary>
	public void show_particles_elec_timing_per_previous_instructions(int x, int y) { show("lightning", x, y); }
	public void show_particles_fire_timing_per_previous_instructions(int x, int y) { show("fire", x, y); }
	public void show_particles_poison_immediate(int x, int y) { show("poison", x, y); }
}
