using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopSocialTests : Game
{
    // The buttons show lists, by name.
    static string[] Buttons(string shown)
    {
        // First throws when no line starts with "buttons: ", which fails the test; Trim drops the
        // trailing space or carriage return so the last name compares exactly.
        string line = shown.Split('\n').First(l => l.StartsWith("buttons: "));
        return line.Substring("buttons: ".Length).Trim().Split(' ');
    }

    // What the stand-ins print (Game Center views, the offer wall) while the action runs.
    static string Printed(Action action)
    {
        // The console is swapped for a StringWriter and restored in finally, so a failing
        // assertion inside the action still leaves later output going to the real console.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    // The number a label shows.
    static int Number(string shown, string label)
    {
        // Label lines are indented two spaces and followed by ": ", so the value starts at
        // label.Length + 4; with label "ShieldPrice" (11 characters) that is index 15, right after
        // "  ShieldPrice: ".
        return int.Parse(shown.Split('\n').First(l => l.StartsWith("  " + label + ": ")).Substring(label.Length + 4));
    }

    static int Count(string text, string part)
    {
        // Splitting on the part gives one more piece than it has matches: "a x b x" split on "x"
        // gives three pieces, so two matches.
        return text.Split(part).Length - 1;
    }

    [Fact]
    public void ItemShopOpensThePickedItemsInfoAndShowsTheCountsHeld()
    {
        // By the asserts below, the fields hold shield, laser, magnet, invisible and light keeper
        // counts, then the blitz count (6) before the save-me count (7), and the eighth field is
        // the lunas.
        PlayerPrefs.SetString("Game Data", "1 2 3 4 5 6 7 0 0 0 1 1");
        string magnet = Run(Commands("frames 60 click StoryModeBtn click ItemShopBtn click MagnetBtn"));
        Assert.Contains("menu 7", magnet);
        // Opening an item replaces its button in the list with its info button.
        Assert.Contains("MagnetInfo", Buttons(magnet));
        Assert.DoesNotContain("MagnetBtn", Buttons(magnet));
        foreach (string count in new[] { "ShieldCount: 1", "LaserCount: 2", "MagnetCount: 3", "InvisibleCount: 4", "LightKeeperCount: 5", "SaveMeCount: 7", "BlitzCount: 6" })
            Assert.Contains(count, magnet);

        // Picking another item closes the first item's info and brings its button back.
        string potion = Do(Commands("click PotionBtn"));
        Assert.Contains("PotionInfo", Buttons(potion));
        Assert.Contains("MagnetBtn", Buttons(potion));
        Assert.DoesNotContain("MagnetInfo", Buttons(potion));

        string closed = Do(Commands("click PotionInfo"));
        // Clicking the open info closes it; Assert.Equal also checks the order of the list.
        Assert.Equal(new[] { "ShopBackBtn", "ShieldBtn", "LaserBtn", "MagnetBtn", "InvisibleBtn", "LightKeeperBtn", "PotionBtn" }, Buttons(closed));
    }

    [Fact]
    public void BuyingItemsSpendsTheirShownPricesRaisesTheirCountsAndABoughtShieldShortensTheGoldCombo()
    {
        // The lunas the game gives: the bonus of the first Facebook sign-in.
        Run(Commands("frames 60 click FacebookBtn frames 2 click SurvivalModeBtn frames 60"));
        // The prices are read off the info screens as shown, so the sum below follows whatever the
        // game charges.
        string shield = Do(Commands("click SurvivalBackBtn click StoryModeBtn click ItemShopBtn click ShieldBtn"));
        string magnet = Do(Commands("click ShieldBuyBtn click MagnetBtn"));
        string bought = Do(Commands("click MagnetBuyBtn frames 60"));
        // The 1000 lunas come from the Facebook bonus; if the shield cost 300 and the magnet 200,
        // 500 would be left.
        int left = 1000 - Number(shield, "ShieldPrice") - Number(magnet, "MagnetPrice");
        Assert.Contains("lunas " + left + " (counter " + left + " of " + left + ")", bought);
        Assert.Contains("ShieldCount: 1", bought);
        Assert.Contains("MagnetCount: 1", bought);
        // The trailing space keeps the luna count from matching as the prefix of a longer number;
        // fields 5 and 6 stay at 3.
        Assert.Contains("Game Data=1 0 1 0 0 3 3 " + left + " ", bought);

        // A fresh start must read the purchase back from the prefs file.
        string again = Run(Commands("frames 60 click StoryModeBtn click ItemShopBtn"));
        Assert.Contains("lunas " + left + " ", again);
        Assert.Contains("ShieldCount: 1", again);
        Assert.Contains("MagnetCount: 1", again);
        Do(Commands("click ShopBackBtn click Chapter1Btn click StagePlayBtn frames 330 tap Pause_music"));
        Assert.True(Until(() => gPetStatus.gActiveShield));
        // The one bought shield level shortens the gold chain by one orb.
        Assert.Contains("Gold combo count: x" + (gVariables.gMaxContinuousCoinNum - 1), Host.Show());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WithTooFewLunasTheSaleIsRefusedByTheShopPopupWhoseCloseGivesTheListBack()
    {
        // Fresh prefs hold no lunas, so the purchase is refused.
        string refused = Run(Commands("frames 60 click StoryModeBtn click ItemShopBtn click ShieldBtn click ShieldBuyBtn"));
        Assert.Contains("ShopPopupText: Not enough lunas.", refused);
        Assert.DoesNotContain("ShieldCount", refused);
        Assert.Contains("lunas 0 (counter 0 of 0)", refused);
        // No "Game Data" in the shown text means nothing was saved.
        Assert.DoesNotContain("Game Data", refused);

        string closed = Do(Commands("click ShopPopupClose"));
        Assert.DoesNotContain("ShopPopupText", closed);
        Assert.Contains("ShieldCount: 0", closed);
        Assert.Equal(new[] { "ShopBackBtn", "ShieldBtn", "LaserBtn", "MagnetBtn", "InvisibleBtn", "LightKeeperBtn", "PotionBtn" }, Buttons(closed));
    }

    [Fact]
    public void LunaShopAsksBillingForThePackAndAddsLunasOnlyOnASuccessOnce()
    {
        string shop = Run(Commands("frames 60 click StoryModeBtn click LunaShopBtn frames 2"));
        Assert.Contains("menu 6", shop);
        Assert.DoesNotContain("ShopLoading", shop);
        Assert.Contains("Luna20000Btn", Buttons(shop));

        List<string> asked = new List<string>();
        // The handler records the product id of each cancelled purchase; the click under test ends
        // in a cancel and adds no lunas.
        IABAndroidManager.purchaseCancelledEvent += (id, why) => asked.Add(id);
        string cancelled = Do(Commands("click Luna20000Btn frames 5"));
        Assert.Equal(new[] { "Lunas_20000" }, asked);
        Assert.Contains("PlaySfx UI_3_buy", cancelled);
        Assert.DoesNotContain("ShopLoading", cancelled);
        Assert.Contains("lunas 0 (counter 0 of 0)", cancelled);
        Assert.DoesNotContain("Game Data", cancelled);

        // Back from a stage the title loads again; billing's handlers are still the first ones.
        Engine.LoadNow(2);
        Do(Commands("frames 2 click StoryModeBtn click LunaShopBtn frames 2"));
        // The success events are raised directly as billing would; 4000 + 75000 gives the 79000
        // checked below, each added once.
        IABAndroidManager.purchaseSucceededEvent("Lunas_4000", "");
        IABAndroidManager.purchaseSucceededEvent("Lunas_75000", "");
        // The frames let the title take in and save the new lunas.
        string paid = Do(Commands("frames 150"));
        Assert.Contains("LunaCount: 79000", paid);
        Assert.Contains("Game Data=0 0 0 0 0 3 3 79000 ", paid);
        Assert.Contains("lunas 79000", Run(Commands("frames 60")));
    }

    [Fact]
    public void TheLikeAndFollowRowsOpenTheirPagesSaveTheirKeysAndGoForGood()
    {
        string shop = Run(Commands("frames 60 click StoryModeBtn click LunaShopBtn frames 2"));
        Assert.Contains("FacebookLikeLunas", Buttons(shop));
        Assert.Contains("TwitterFollowLunas", Buttons(shop));
        string shown = null;
        // The clicks run inside Printed so the page openings are captured; shown is set from
        // inside the lambda.
        string printed = Printed(() => shown = Do(Commands("click FacebookLikeLunas click TwitterFollowLunas")));
        Assert.Contains("[open url] https://www.facebook.com/", printed);
        Assert.Contains("[open url] https://twitter.com/", printed);
        Assert.DoesNotContain("FacebookLikeLunas", Buttons(shown));
        Assert.DoesNotContain("TwitterFollowLunas", Buttons(shown));
        Assert.Contains("FaceBookLike=1", shown);
        Assert.Contains("TwitterFollow=1", shown);
        // Opening the pages adds no lunas at the time of the click.
        Assert.Contains("lunas 0 ", shown);

        // After a fresh start the saved FaceBookLike and TwitterFollow keys keep both rows hidden.
        string again = Run(Commands("frames 60 click StoryModeBtn click LunaShopBtn frames 2"));
        Assert.Contains("Luna4000Btn", Buttons(again));
        Assert.DoesNotContain("FacebookLikeLunas", Buttons(again));
        Assert.DoesNotContain("TwitterFollowLunas", Buttons(again));
    }

    // On a phone each menu change asks Tapjoy for the points earned; TapjoyControl hands them to TitleMain once.
    [Fact]
    public void FreeLunasOpensTheOfferWallAndThePointsItEarnedAreAddedOnce()
    {
        // Seeds 500 lunas so the added points show as a change.
        PlayerPrefs.SetString("Game Data", "0 0 0 0 0 3 3 500 0 0 1 1");
        string shown = null;
        // The platform command makes the run behave as on a phone, where the offer wall and Tapjoy
        // are used.
        string printed = Printed(() => shown = Run(Commands("platform Android frames 60 click StoryModeBtn click LunaShopBtn click FreeLunasBtn click ShopBackBtn")));
        Assert.Contains("offer wall", printed);
        Assert.Contains("lunas 500 (counter 500 of 500)", shown);

        // The wall's offers paid 300 points.
        TapjoyPlugin.tapPoints = 300;
        // The menu change asks Tapjoy, and the 300 points bring 500 up to 800, saved as well.
        string paid = Do(Commands("click LunaShopBtn"));
        Assert.Contains("lunas 800 ", paid);
        Assert.Contains("Game Data=0 0 0 0 0 3 3 800 ", paid);
        // Further menu changes leave the lunas at 800, so the points are not added twice.
        Assert.Contains("lunas 800 ", Do(Commands("click ShopBackBtn click LunaShopBtn")));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void GameCenterSignsInLoadsAchievementsAndOpensTheViewByType()
    {
        // Starting without frames lets the progress below be set before the sign-in reads it.
        Host.Start();
        // Earned on Game Center in an earlier session: the sign-in marks it as done.
        Social.progress["achievement_03"] = 100;
        Do(Commands("frames 60"));
        // The earned achievement marks its entry at index 2 as done; the entry after it stays
        // undone.
        Assert.Equal(1, ControlGameCenter.achievementMap[2][1]);
        Assert.Equal(0, ControlGameCenter.achievementMap[3][1]);

        // Any other type only plays the button's sound.
        GameObject board = Engine.Find("LeaderboardBtn");
        ((ClickToGameCenter)board.GetComponent(typeof(ClickToGameCenter))).type = "Leaderboard";
        string shown = null;
        // The type check is case-sensitive: "Leaderboard" opens no view and prints nothing, only
        // the click sound plays.
        Assert.Equal("", Printed(() => shown = Do(Commands("click LeaderboardBtn"))));
        Assert.Contains("PlaySfx UI_2_click", shown);

        ((ClickToGameCenter)board.GetComponent(typeof(ClickToGameCenter))).type = "leaderboard";
        Assert.StartsWith("[achievements]", Printed(() => Do(Commands("click AchievementsBtn"))));
        Assert.StartsWith("[leaderboards]", Printed(() => Do(Commands("click LeaderboardBtn"))));
    }

    [Fact]
    public void ClearingAnOddStageAsksForAReviewAndAnEvenOneDoesNot()
    {
        // Stage indexes 0 and 1; the name's odd stage is index 1.
        foreach (int stage in new[] { 0, 1 })
        {
            Run(Commands("frames 60"));
            gVariables.stControl.setCurStage(stage);
            Engine.LoadNow(3);
            Do(Commands("frames 1"));
            // Moves the run 5.1 past the stage's end value so it clears; the 150 frames then reach
            // the result menu (menu 3).
            gVariables.gCurPos = hMaps.stages[stage][4] + 5.1f;
            string shown = null;
            string printed = Printed(() => shown = Do(Commands("frames 150")));
            Assert.Contains("menu 3", shown);
            Assert.Equal(stage == 1, printed.Contains("review"));
        }
    }

    [Fact]
    public void FacebookSignInRanksTheFriendsAndGivesTheBonusOnce()
    {
        // Before any sign-in the title offers the first-login bonus.
        Assert.Contains("FacebookBonus: +1000 lunas", Run(Commands("frames 60")));
        string signIn = "friend 200 Ann 5000 friend 300 Bob 3000 friend 400 Cid 100 frames 60 click FacebookBtn frames 2 click SurvivalModeBtn frames 60";
        string ranked = Run(Commands(signIn));
        Assert.Contains("menu 4", ranked);
        Assert.Contains("MyRank: 4", ranked);
        int ann = ranked.IndexOf("Name: Ann"), bob = ranked.IndexOf("Name: Bob"), cid = ranked.IndexOf("Name: Cid"), me = ranked.IndexOf("Name: Player");
        // Friends are listed by descending score, with the player last at rank 4.
        Assert.True(0 < ann && ann < bob && bob < cid && cid < me, ranked);
        Assert.Contains("Score: 5000", ranked);
        Assert.Contains("Rank: 4", ranked);
        // With three real friends no fake "invite a friend" rows are added.
        Assert.DoesNotContain("invite a friend", ranked);
        Assert.Contains("lunas 1000", ranked);
        Assert.Contains("FacebookFirstLogin=1", ranked);
        Assert.Contains("Game Data=0 0 0 0 0 3 3 1000 ", ranked);

        // A second sign-in leaves the lunas at 1000, so the bonus is given only once.
        Assert.Contains("Game Data=0 0 0 0 0 3 3 1000 ", Run(Commands(signIn)));
        // The saved FacebookFirstLogin key hides the bonus line on later starts.
        Assert.DoesNotContain("FacebookBonus", Run(Commands("frames 60")));
    }

    [Fact]
    public void FacebookAloneFillsTheRankingWithFakeRowsAndSigningOutShowsTheBestScore()
    {
        // The first field of "Infinite Data" is the survival best score shown below.
        PlayerPrefs.SetString("Infinite Data", "2500 0 0 0 0 0");
        string alone = Run(Commands("frames 60 click FacebookBtn frames 2 click SurvivalModeBtn frames 60"));
        Assert.Contains("MyRank: 1", alone);
        Assert.Contains("Name: Player", alone);
        Assert.Contains("Score: 2500", alone);
        // Alone, the player is joined by three fake rows.
        Assert.Equal(3, Count(alone, "Name: invite a friend"));
        Assert.DoesNotContain("SurvivalBestScore", alone);

        string options = Do(Commands("click SurvivalBackBtn click OptionBtn click FacebookSignOutBtn"));
        Assert.False(FacebookAndroid.isSessionValid());
        // After signing out, the sign-out button is shown disabled.
        Assert.Contains("FacebookSignOutBtn(disabled)", Buttons(options));
        string best = Do(Commands("click OptionBackBtn click SurvivalModeBtn frames 5"));
        // Without a session the survival menu shows the best score instead of a ranking.
        Assert.Contains("SurvivalBestScore: 2500", best);
        Assert.DoesNotContain("MyRank", best);
        Assert.DoesNotContain("invite a friend", best);
    }
}
