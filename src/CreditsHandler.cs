/*
 * Shows a fixed set of credit texts one page at a time in a panel, with Next and Prev buttons that
 * walk through them. initiate_my_stuff must run first, because it fetches the image referencer
 * used for button sprites and fills the page list, which is empty until then. show_credits is the
 * only method that changes the page. Next and prev just pass the current page plus or minus one,
 * and the header and button visibility are recomputed from the page number and list count on every
 * call. The panel is fitted once, when the first page is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsHandler : ManagersThatResizeStuff {
	
	public GameObject DM;
    /// <summary>
    /// Assigned in initiate_my_stuff, and choose_button_sizes dereferences it, so sprites cannot be
    /// chosen before that call.
    /// </summary>
    [HideInInspector]
    ImageReferencer pic_ref;
    public GameObject CreditsPanel;
    public GameObject Headertext;
    public GameObject NextBtn;
    public GameObject PrevBtn;
    public GameObject Creditstext;
    /// <summary>
    /// One string per credits page, in display order: page number n shows element n-1.
    /// </summary>
    List<string> credits_texts = new List<string>();
    /// <summary>
    /// 1-based number of the page on screen; next and prev step from it.
    /// </summary>
    int creditspageshowing;
    /// <summary>
    /// Guards the one-time panel fit in check_creditpanel_size.
    /// </summary>
    bool creditspanelsized;
    /// <summary>
    /// Objects whose Image sprite is swapped by choose_button_sizes, so each needs an Image
    /// component. The medium list takes sized_medium_button, the big list sized_big_button(false)
    /// and the LARGE list sized_big_button(true).
    /// </summary>
    public List<GameObject> to_be_sized_medium_buttons;
    public List<GameObject> to_be_sized_big_buttons;
    public List<GameObject> to_be_sized_big_buttons_LARGE;
    
    /// <summary>
    /// Unity calls this before the first frame. Page 1 here only matters if next is pressed before
    /// show_credits has run, in which case it moves to page 2.
    /// </summary>
    void Start () {
        creditspageshowing = 1;
        creditspanelsized = false;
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
        // pic_ref comes from the ImageReferencer component on DM, and the sprite choice on the
        // next line depends on it, so this assignment has to come first.
        pic_ref = DM.GetComponent<ImageReferencer> ();
        choose_button_sizes();
        // A new list on each call, so running initiate_my_stuff again replaces the pages rather
        // than appending a second copy of them.
        credits_texts = new List<string>();
        // Every page except the last ends with a continued marker that points the reader to Next.
        // The page total shown in the header is the number of Add calls here, which is seven.
        credits_texts.Add ("This game was essentially developed by a single hobby developer, VOLKER TORRADOR. But I can't thank all those people enough that have contributed their graphics and audio art to the community:"
            + "\n\n"
            + "Most Music by NightQuill (http://nightquill.example) [CC BY 3.0 license], tunesmith, qv, Morvane and RoughPebble (also found by user name at http://opengameart.org [CC BY 3.0], with some qv music under CC0). "
            + "'Strange Land' track for the deserted chaos rift by Marco Bellandi"
            + "(more from this artist likely coming in my next projects). "
            + "Other great atmospheric pieces by Ivan Korsakin (http://ivankorsakin.example) under CC BY 3.0 and 4.0, Thespider.wav by lumbertone42 @ http://lumbertone42.example/ [CC BY 3.0], and Dragon Warrior by fenrik7 @ http://fenrik7.example/ [CC BY 3.0]."
            + "\nTHANKS FOR CREATING SUCH AWESOME MUSIC AND AMBIENCE TRACKS!! And in terms of qv also for the map making tutorial!"
            + "\nFor complete licence terms please check the Creative Commons License: http://creativecommons.org/licenses/by/3.0/"
            + "\n\n<CONTINUED>");
        credits_texts.Add ("Some pieces of music are from Paul Denholm @ www.denholmsound.example, licenced under CC BY 4.0. (see http://creativecommons.org/licenses/by/4.0/). Magic and Breathing sound by BrightvaleTV under CC BY 3.0 @ http://brightvaletv.example/. Tadaa1/Fanfare sound by tmkeeper @ http://tmkeeper.example/ under CC BY 3.0. Player Death sound by Anton Ferrell under CC-BY-3.0 (http://cubeengine.com/forum.php4?action=display_thread&thread_id=2164). Spell sounds starter pack from kWren (unmodified) used under CC-BY-SA 3.0 @ opengameart.org. Party Death 'Game Over II' theme from Morvane (unmodified) used under CC-BY 3.0 @ opengameart.org. Music and sounds above have NOT been altered other than converting to mp3 format where relevant. "
            + "\n\n<CONTINUED>");
        credits_texts.Add ("A lot of the tileset images were drawn by Simon R. Hallett as part of the TOME and Dungeon Odissey projects. What a great work of art they are, and so vast amounts of tiles, many thanks Simon!"
            + "  Simon's work is published under the following Creative Commons License CC BY 3: http://creativecommons.org/licenses/by/3.0/. You can download more of Simon's tilesets here:"
            + "\nhttp://tilearchive.example/tome/index.htm and http://tilearchive.example/tome/tiles/DO/tome-dotiles.htm"
            + "\n\nPart of the graphic tiles used in this program is from the Public domain roguelike tileset 'RLTiles'. Some of the tiles have been used as a basis for modifications by Volker Torrador. You can find the original tileset at: http://rltiles.sf.net."
            + "\nYou can find Dungeon Crawl Stone Soup modified tilesets at: http://code.google.com/p/crawl-tiles/downloads/list."
            + "\nSome CC0 art from MIZUKO is part of the DCSS but there is also more from Mizuko I used that is CC0, from opengameart.org."
            + "\nBig thanks to MIZUKO as well for his other CC-BY-SA-3 art, some great monsters and other things (MIZUKO Room's pixel art is published at http://mizuko.example/diary/)."
            + "\nOther great artwork (PD CC0 and CC-BY 3) from 9Wisp3, you can find most of his work and detailed licence terms"
            + "here: wisp-a.example and 9wisp3.example."
            + "\n\n<CONTINUED>");
        credits_texts.Add ("\'Wilderness Tileset\', \'Hard Vaccum\', \'Circle Graphic Artfile\' art by Adam Trell (CC-BY 3.0, trellblog.example), "
            + "which were my inspiration for many small elements."
            + "\nThanks also to Jonas 'Tiles' Weidmark for his awesome tilesets (Drachenhort and others), "
            + "visit his site http://www.weidmark-tiles.example/ for all his great works of art."
            + "\n\nA small number of tiles also stem from work from bStorm, amberLeaf, DrQuintor, Pell3D as part of the "
            + "Warlock’s Gauntlet’s spell icons.  Thanks!"
            + "\nThanks also to Tomas Varkelis for some skill and spell icons "
            + "(http://opengameart.org/content/skill-item-and-spell-icons)."
            + "\nAnd to HOLM for health/mana bars, and Varik for some GBtiles I re-colored.  "
            + "And thanks to Mara Quinn Ellison for some nice item images (maraquinn.example). "
            + "You can find their artwork and much more at opengameart.org."
            + "\n\n<CONTINUED>");
        credits_texts.Add ("Big thanks to Quellarin, because I used some tiles from his vast amount of artwork (as published "
            + "in bulk on OGA by Torvik), and the quality is just astonishing!"
            + "\nThanks to SirBadger for his worldmapoverworld tileset, from which I used the village/castle/lair tiles. "
            + "And thanks to Calvren who did some of the original artwork for such tiles and from whom I also used a few more inventory items."
            + "\nAnd Adam Trell,qv,Calvren,Torvik for opengameart.org/content/2d-lost-garden-zelda-style-tiles-winter-theme-with-additions"
            + " (CC-BY-SA 3.0). I also used some artwork from Bluehawk (http://bluehawk.example) and Nolo(.../users/Nolo)"
            + " and duskfall (http://duskfall.example) and Velumtrix (http://opengameart.org/content/dungeon-tbs),"
            + " qv (Aleona's Tales gfx) and brambly (http://brambly.example). Great art and inspiration provided by you all, thank you for sharing!!"
            + "\n\n<CONTINUED>");
        credits_texts.Add ("MANY thanks to all the fans who have contributed ideas, bug reports, puns, and even graphics!"
            + "\nParticular thanks go to Sam Ortell, Leo Barnick, Ivar Lunde, Marcus Tello and Greg Holloway for making pixelart graphics for me to use in DoC, it would not all look so pretty in the castle if they hadn\'t chipped in and made some nice tiles "
            + "where I did not have any suitable ones.  Cheers!"
            + "\n\nAnd a special THANK YOU to my present and continuing Patreon supporters, who want me to make many more games/expansions! "
            + "Particular high contributions: Frank Dale Morrow, Sam Ortell, Owen P, Lukas Brenner, Ryan Castell and Dean Fowler. "
            + "I hope I bring you ever more joy with my games!"
            + "\n\n<CONTINUED>");
        credits_texts.Add ("Thanks to the Tango Desktop Project which I have used some smiley icons from, they are doing a fabulous job at establishing"
            + "a consistent graphical user interface experience for free and Open Source software."
            + "\nYou can find their work at http://tango.freedesktop.org."
            + "\n\nIf you intend to use any of the artwork in this game you should obtain it from the licence owners above "
            + "directly and note the applicable licence terms.  All other content and artwork that is not the artwork referenced above "
            + "or on the other credits pages is copyrighted and shall not be used or distributed without my prior explicit written consent."
            + "\n\nMANY THANKS TO MY PLAY TESTERS, in particular Paul \'wobbly\' Hart!  Also to my brother Tobias who was the first to give "
            + "me brutal but neccesary feedback on the feel of the game UI back in 2014. And to Carl Renn, Hugo \'rocket\' Lane and "
            + " my other colleagues at work who took it for a spin on occassion."
            + "\n\nHope you enjoy the game!   Volker Torrador (author@mail.example)." );
    }
	
    /// <summary>
    /// Fits the panel only on the first show. The flag is set before makeRectfit32 is called, so
    /// every later call skips the fit.
    /// </summary>
    void check_creditpanel_size() {
        if (!creditspanelsized) {
            creditspanelsized = true;
            makeRectfit32(CreditsPanel, 2);
        }
    }

    public void next_creditspage() {
        show_credits(creditspageshowing + 1);
    }

    public void prev_creditspage() {
        show_credits(creditspageshowing - 1);
    }

    /// <summary>
    /// Takes a 1-based page number with no range check: credits_texts[newcreditspage - 1] throws if
    /// the number is below 1 or above the count. The buttons keep callers in range by hiding Next
    /// on the last page and Prev on the first.
    /// </summary>
    public void show_credits(int newcreditspage) {
        check_creditpanel_size();
        creditspageshowing = newcreditspage;
        Creditstext.GetComponent<Text>().text = "" + credits_texts[creditspageshowing - 1];
        // For example, page 3 of the seven pages gives "CREDITS PAGE 3 OF 7".
        Headertext.GetComponent<Text>().text = "CREDITS PAGE " + creditspageshowing + " OF " + credits_texts.Count;
        // Next shows while pages remain after this one. On page 7 of 7, 7 > 7 is false and Next
        // hides; on page 6 it shows.
        if (credits_texts.Count > creditspageshowing) {
            NextBtn.SetActive(true);
        } else {
            NextBtn.SetActive(false);
        }

        // Prev hides only on page 1.
        if (creditspageshowing > 1) {
            PrevBtn.SetActive(true);
        } else {
            PrevBtn.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
