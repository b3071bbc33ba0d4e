using UnityEngine;
using System.Collections.Generic;

public class weaponactionclass {
	public string actionname;
	public int range_plus; //percent added to (or taken from) the attack range

	public weaponactionclass(string name, int rangeplus) {
		actionname = name;
		range_plus = rangeplus;
	}
}
