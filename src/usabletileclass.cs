using UnityEngine;
using System.Collections.Generic;

// A usable tile of a map (fountain, shrine, power node) or a lever (leverid: the key of the map's trigger_specs).
public class usabletileclass {
	public int posx;
	public int posy;
	public string successtext;
	public string nosuccesstext;
	public bool needs_daily_reset;
	public bool once_only;
	public string effect;
	public int leverid = -1;

	public usabletileclass(int x, int y, string works_text, string not_work_text, bool daily, bool once, string outcome) {
		posx = x;
		posy = y;
		successtext = works_text;
		nosuccesstext = not_work_text;
		needs_daily_reset = daily;
		once_only = once;
		effect = outcome;
	}

	public usabletileclass(int x, int y, int just_leverid) {
		posx = x;
		posy = y;
		leverid = just_leverid;
	}
}
