using UnityEngine;
using System.Collections.Generic;

public class LightsourceClass {
	public int posx;
	public int posy;
	public int intensity; //how many tiles far it lights

	public LightsourceClass(int x, int y, int strength) {
		posx = x;
		posy = y;
		intensity = strength;
	}
}
