using UnityEngine;
using System.Collections.Generic;

public class TeleportpointClass {
	public int posx;
	public int posy;
	public bool is_dark; //a dark passage (a cave, a cellar)
	public string designation; //what the teleport button reads, like "TELEPORT", "ENTER" or "LEAVE"
	public int targetx;
	public int targety;
	public int targetmap;
	public string commence_cinematic = string.Empty; //"Wortasarrival": the arrival scene plays before the teleport

	public TeleportpointClass(int x, int y, bool dark, string thedesignation, int tx, int ty, int tmap) {
		posx = x;
		posy = y;
		is_dark = dark;
		designation = thedesignation;
		targetx = tx;
		targety = ty;
		targetmap = tmap;
	}
}
