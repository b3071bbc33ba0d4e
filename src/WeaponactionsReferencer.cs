using UnityEngine;
using System.Collections.Generic;

public class WeaponactionsReferencer : MonoBehaviour {
	public List<weaponactionclass> weaponactions_data = new List<weaponactionclass>();

	public void initiate_my_stuff() {
		weaponactions_data = new List<weaponactionclass>{
			new weaponactionclass("normal attack", 0),
			new weaponactionclass("aimed shot", 50)
		};
	}

	// Row of the named weapon action; an unknown name gives row 0 (normal attack), logged unless silent.
	public int index_of_weaponaction(string actionname, bool silent) {
		for (int i = 0; i < weaponactions_data.Count; i++) {
			if (weaponactions_data[i].actionname.Equals(actionname)) {
				return i;
			}
		}
		if (!silent) {
			Debug.LogError("weapon action " + actionname + " not in waction_ref data. using weapon action 0");
		}
		return 0;
	}
}
