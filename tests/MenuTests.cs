/*
 * Checks the credits and help page viewers and the loading-hint picker through a built Scene.
 * Pages are turned both by scripted clicks and by calling the handlers directly, and each check
 * reads the header text and which buttons or pages are active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void credits_pages_turn_with_next_and_prev()
    {
        Scene scene = Scene.build();
        CreditsHandler credits = scene.get<CreditsHandler>();
        // Page 1 of 7 hides PrevBtn and page 7 hides NextBtn; prev from page 7 gives page 6.
        scene.run("click CreditsHandler.show_credits 1");
        Assert.False(credits.PrevBtn.activeSelf);
        scene.run("click CreditsHandler.next_creditspage");
        Assert.Equal("CREDITS PAGE 2 OF 7", credits.Headertext.GetComponent<Text>().text);
        Assert.StartsWith("Some pieces of music", credits.Creditstext.GetComponent<Text>().text);
        Assert.True(credits.PrevBtn.activeSelf);
        Assert.True(credits.NextBtn.activeSelf);
        credits.show_credits(7);
        Assert.False(credits.NextBtn.activeSelf);
        credits.prev_creditspage();
        Assert.Equal("CREDITS PAGE 6 OF 7", credits.Headertext.GetComponent<Text>().text);
    }

    [Fact]
    public void help_shows_one_page_and_falls_back_to_the_first()
    {
        Scene scene = Scene.build();
        HelpHandler help = scene.get<HelpHandler>();
        // The combat page is page 43, held at index 42, and only that page object is active; next
        // then two prevs end on page 42.
        scene.run("click HelpHandler.show_combat_helppage");
        Assert.Equal("HELP PAGE 43 OF 75", help.Headertext.GetComponent<Text>().text);
        for (int i = 0; i < help.HelpPages.Count; i++) {
            Assert.Equal(i == 42, help.HelpPages[i].activeSelf);
        }
        help.next_helppage();
        Assert.True(help.HelpPages[43].activeSelf);
        help.prev_helppage();
        help.prev_helppage();
        Assert.Equal("HELP PAGE 42 OF 75", help.Headertext.GetComponent<Text>().text);
        // Page 500 is beyond the 75 pages and falls back to page 1 with PrevBtn hidden.
        scene.run("click HelpHandler.show_help 500");
        Assert.Equal("HELP PAGE 1 OF 75", help.Headertext.GetComponent<Text>().text);
        Assert.True(help.HelpPages[0].activeSelf);
        Assert.False(help.PrevBtn.activeSelf);
        help.show_help(75);
        Assert.False(help.NextBtn.activeSelf);
    }

    [Fact]
    public void loading_hints_vary_with_the_seed()
    {
        Scene scene = Scene.build();
        WikiManager wiki = scene.get<WikiManager>();
        HashSet<string> seen = new HashSet<string>();
        // Ten seeds must give at least two different hints; one hint repeated for every seed
        // fails.
        for (int seed = 1; seed <= 10; seed++) {
            scene.run("seed " + seed);
            seen.Add(wiki.give_random_hint());
        }
        Assert.True(seen.Count > 1);
    }
}
