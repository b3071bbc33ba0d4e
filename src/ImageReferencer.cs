/*
 * Picks the HD or normal variant of each button sprite. initiate_my_stuff records once whether the
 * screen is at least 1080 pixels tall; before that runs, only normal sprites are returned.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ImageReferencer : MonoBehaviour {
	public Sprite medium_button;
	public Sprite medium_button_hd;
	public Sprite big_button;
	public Sprite big_button_hd;
	public Sprite big_button_LARGE;
	public Sprite big_button_LARGE_hd;
	bool hd_screen;

	public void initiate_my_stuff() {
		hd_screen = Screen.height >= 1080;
	}

	public Sprite sized_medium_button() {
		if (hd_screen) {
			return medium_button_hd;
		}
		return medium_button;
	}

	/// <summary>
	/// LARGE picks the pair, and screen height picks within it.
	/// </summary>
	public Sprite sized_big_button(bool LARGE) {
		if (LARGE) {
			if (hd_screen) {
				return big_button_LARGE_hd;
			}
			return big_button_LARGE;
		}
		if (hd_screen) {
			return big_button_hd;
		}
		return big_button;
	}
}
