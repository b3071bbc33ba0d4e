using UnityEngine;
using System.Collections.Generic;

public class SceneManagement : MonoBehaviour {
	public GameObject DM;

	// The game's start: every component is initiated once, in the order they depend on each other.
	void Start () {
		DM.GetComponent<ImageReferencer>().initiate_my_stuff();
		DM.GetComponent<WikiManager>().initiate_my_stuff();
		DM.GetComponent<MonsterReferencer>().initiate_my_stuff();
		GetComponent<CreditsHandler>().initiate_my_stuff();
		GetComponent<HelpHandler>().initiate_my_stuff();
	}
}
