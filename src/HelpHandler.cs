/*
 * Shows help as a list of prebuilt page objects, activating only the chosen one inside a panel
 * that is fitted on first use. Topic methods jump to fixed page numbers and next and prev step by
 * one, all through show_help. show_help then updates the header and buttons.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class HelpHandler : ManagersThatResizeStuff {
	
	public GameObject DM;
    public GameObject HelpPanel;
    public GameObject Headertext;
    public GameObject NextBtn;
    public GameObject PrevBtn;
    [HideInInspector]
    ImageReferencer pic_ref;
    /// <summary>
    /// Pages in display order, where page n is element n-1, so the topic page numbers below depend
    /// on this inspector order.
    /// </summary>
    public List<GameObject> HelpPages = new List<GameObject>();
    public List<GameObject> to_be_sized_medium_buttons;
    public List<GameObject> to_be_sized_big_buttons;
    public List<GameObject> to_be_sized_big_buttons_LARGE;
    bool helppanelsized;
    int helppageshowing;

    void Start () {
        helppageshowing = 1;
        helppanelsized = false;
    }

    void choose_button_sizes() {
        for (int i = 0; i < to_be_sized_medium_buttons.Count; i++) {
            to_be_sized_medium_buttons[i].GetComponent<Image>().sprite = pic_ref.sized_medium_button();
        }
        for (int i = 0; i < to_be_sized_big_buttons.Count; i++) {
            to_be_sized_big_buttons[i].GetComponent<Image>().sprite = pic_ref.sized_big_button(false);
        }
        for (int i = 0; i < to_be_sized_big_buttons_LARGE.Count; i++) {
            to_be_sized_big_buttons_LARGE[i].GetComponent<Image>().sprite = pic_ref.sized_big_button(true);
        }
    }

    public void initiate_my_stuff() {
        pic_ref = DM.GetComponent<ImageReferencer> ();
        choose_button_sizes();
    }

    public void show_topiclist() {
        show_help(1);
    }

    /// <summary>
    /// These are fixed topic start pages. If HelpPages has fewer entries than the number asked for,
    /// show_help shows page 1 instead.
    /// </summary>
    public void show_exploring_helppage() {
        show_help(2);
    }

    public void show_inventory_helppage() {
        show_help(24);
    }

    public void show_NPCs_helppage() {
        show_help(38);
    }

    public void show_combat_helppage() {
        show_help(43);
    }

    public void show_classes_helppage() {
        show_help(70);
    }

    public void show_other_helppage() {
        show_help(75);
    }

    public void next_helppage() {
        show_help(helppageshowing + 1);
    }

    public void prev_helppage() {
        show_help(helppageshowing - 1);
    }

    public void show_help(int counter) {
        check_helppanel_size();
        // A negative number, or one whose index counter-1 lies past the list end, resets to page
        // 1. For example, with 50 pages, 70 gives index 69, which is 50 or more, so page 1 is
        // shown.
        if (counter < 0 | HelpPages.Count <= (counter - 1)) {
            counter = 1;
        }
        helppageshowing = counter;
        // The page at index helppageshowing-1 is activated and every other page is deactivated.
        for (int i = 0; i < HelpPages.Count; i++) {
            if (helppageshowing - 1 == i) {
                HelpPages[i].SetActive(true);
            } else {
                HelpPages[i].SetActive(false);
            }
        }
        Headertext.GetComponent<Text>().text = "HELP PAGE " + helppageshowing + " OF " + HelpPages.Count;
        // Next hides on the last page and Prev on the first.
        if (HelpPages.Count > helppageshowing) {
            NextBtn.SetActive(true);
        } else {
            NextBtn.SetActive(false);
        }

        if (helppageshowing > 1) {
            PrevBtn.SetActive(true);
        } else {
            PrevBtn.SetActive(false);
        }
    }

    void check_helppanel_size() {
        if (!helppanelsized) {
            helppanelsized = true;
            makeRectfit32(HelpPanel, 2);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
