/*
 * These tests run the game through the shared GameTest helpers, with a Server fixture that xUnit
 * creates once and shares across every test in this class. The constructor sets up a phone whose
 * online check is answered by that server, so each test starts online unless it calls Phone
 * itself. Assertions read the Output log of platform and ad calls, the active state and text of UI
 * nodes, the saved rule files, and the requests the server logged. A later Phone call takes effect
 * on the next Launch or when the promotion data is loaded again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest, IClassFixture<Server>
{
    /// <summary>
    /// Each of app1, app2 and app3 under this root holds a txt_name, an Image and a btn_free.
    /// </summary>
    const string Promotion = "Canvas/_Home/crossPromotion";
    readonly Server server;

    public OnlineTests(Server server)
    {
        this.server = server;
        // The arguments are language, network state, a comma-separated list of installed packages,
        // and the address of the online check; here nothing is installed.
        Phone("English", "reachable", "", server.Address);
    }

    /// <summary>
    /// The names are sorted so that comparisons ignore slot order, which is why the list at the
    /// tenth pick test is alphabetical.
    /// </summary>
    static string[] Promoted() => new[] { 1, 2, 3 }.Select(i => Text(Promotion + "/app" + i + "/txt_name")).OrderBy(s => s).ToArray();

    // Ping answered: rewarded video, banner on players screen, trial offer, interstitial on 11th pick, banner hidden at home.
    [Fact]
    public void Ads_BannerRewardedInterstitialAndHiddenAtHome()
    {
        Launch();
        Assert.Contains("Enhance.RequestLocalNotificationPermission(", Output);
        Run("click " + Home + "btn_removeAds1Hour");
        Assert.Contains("Enhance.ShowRewardedAd(", Output);
        StartGame();
        Assert.Contains("Enhance.ShowBannerAdWithPosition(BOTTOM)", Output);
        Turns(10);
        Assert.True(Active("Canvas/popUpTryFree"));
        Assert.DoesNotContain("Enhance.ShowInterstitialAd", Output);
        Turn("truth");
        Assert.Contains("Enhance.ShowInterstitialAd(default)", Output);
        Assert.DoesNotContain("Enhance.HideBannerAd()", Output);
        // Going home asks for confirmation, and the wait lets the screen switch before Home is
        // checked.
        Run("click " + Play + "btn_home", "click Canvas/_PopUpError2Buttons/btn_yes", "wait 0.1");
        Assert.True(Active(Home));
        Assert.Contains("Enhance.HideBannerAd()", Output);
    }

    // No banner nor interstitial when bought, offline or the online check got no answer.
    [Theory]
    [InlineData("RemoveAds", "reachable", true)]
    [InlineData("Subscription", "reachable", true)]
    [InlineData("", "none", true)]
    [InlineData("", "reachable", false)]
    public void Ads_NoneWhenBoughtOfflineOrUnanswered(string bought, string network, bool answered)
    {
        // An empty bought value sets no purchase flag, which leaves only the network and the
        // answer to block ads.
        if (bought != "")
        {
            PlayerPrefs.SetInt(bought, 1);
        }
        Phone("English", network, "", answered ? server.Address : Dead);
        Launch();
        StartGame();
        // Eleven turns reach the pick where the first test sees an interstitial.
        Turns(11, "dare");
        Assert.DoesNotContain("Enhance.ShowBannerAd", Output);
        Assert.DoesNotContain("Enhance.ShowInterstitialAd", Output);
    }

    // Own truth trimmed, saved, listed, in the pool, uploaded; an edit on its side rewrites it.
    [Fact]
    public void OwnRules_AddUploadListAndEdit()
    {
        Launch();
        StartGame();
        Assert.True(Active(Play));
        // The quotes keep the padding spaces through the type command, so the trim can be checked
        // in the file and the row.
        AddRule("\"  Sing a song  \"");
        Assert.Equal(new[] { "Sing a song" }, Lines("truth.txt"));
        Assert.Equal("Sing a song", Text(Row + "txt_content"));
        Assert.Contains("Sing a song", UI.thruth);
        // Spaces are encoded as +, and the trailing space ends the query in the logged request
        // line.
        Assert.True(server.Logged("GET /Carousel/addToDatabase.php?language=EN&type=Truth&info=Sing+a+song "));
        Run("click " + Row + "btn_edit", "wait 0.5");
        Assert.Equal("Sing a song", Find(Form + "InputField").GetComponent<InputField>().text);
        Run("type " + Form + "InputField Sing louder", "click " + Form + "img_done");
        Assert.Equal(new[] { "Sing louder" }, Lines("truth.txt"));
        Assert.Equal("Sing louder", Text(Row + "txt_content"));
    }

    // Default buttons without the ranking, then three ranked apps with icons and store links; like, tweet.
    [Fact]
    public void CrossPromotion_DefaultsThenRankedAppsLikeAndTweet()
    {
        // With the check unanswered there is no ranking, so the default buttons and links are
        // shown.
        Phone("English", "reachable", "", Dead);
        Launch();
        Assert.Equal("SYLAVIK'S OTHER APPS", Text(Promotion + "/txt_otherApps"));
        Run("click " + Promotion + "/app1", "click " + Promotion + "/app2/btn_free", "click " + Promotion + "/app3");
        Assert.Contains("id=com.sylavik.battleship\n" + Market + "com.sylavik.freecell\n" + Market + "com.sylavik.drinkie\n", Output);
        Phone("English", "reachable", "", server.Address);
        Launch();
        // This maps each shown name to the package suffix that its store link must end with.
        var ids = new Dictionary<string, string> { ["Card Tower"] = "cardtower", ["Word Hunt"] = "wordhunt", ["Sea Battle Duel"] = "seabattleduel", ["Would You Rather Party"] = "wouldyourather" };
        Assert.Equal(3, Promoted().Distinct().Count());
        for (int i = 1; i <= 3; i++)
        {
            string name = Text(Promotion + "/app" + i + "/txt_name");
            Assert.NotNull(Find(Promotion + "/app" + i).GetComponent<Image>().sprite);
            Run("click " + Promotion + "/app" + i);
            // Each click appends its link last, so EndsWith checks the link of the app in slot i.
            Assert.EndsWith(Market + "com.sylavik." + ids[name], Output.TrimEnd());
        }
        Run("click " + Home + "btn_like", "click " + Home + "btn_tweet");
        Assert.Contains("OpenURL https://www.facebook.com/sylavik\nOpenURL twitter://user?user_id=TWITTER_USER_ID\nOpenURL https://www.twitter.com/sylavik\n", Output);
    }

    // The pick skips rank-0, installed and id-less apps; three or fewer, or fewer than three ranked, hides it; installed Facebook opens its app.
    [Fact]
    public void CrossPromotion_PickSkipsRankZeroInstalledAndIdlessApps()
    {
        // One ranked app and the Facebook app are installed, which leaves three ranked apps that
        // can still be picked.
        Phone("English", "reachable", "com.sylavik.cardtower,com.facebook.katana", server.Address);
        Launch();
        // Reloading ten times shows that the pick gives the same result each time.
        for (int i = 0; i < 10; i++)
        {
            Run("call " + Promotion + " CrossPromotion.dataFromJSon", "wait 0.1");
            Assert.Equal(new[] { "Sea Battle Duel", "Word Hunt", "Would You Rather Party" }, Promoted());
        }
        Run("click " + Home + "btn_like");
        Assert.Contains("OpenURL fb://page/FACEBOOK_PAGE_ID", Output);
        // With two ranked apps installed, reloading without a relaunch must hide the promotion.
        Phone("English", "reachable", "com.sylavik.cardtower,com.sylavik.wordhunt", server.Address);
        Run("call " + Promotion + " CrossPromotion.dataFromJSon");
        Assert.False(Active(Promotion));
        Phone("English", "reachable", "com.sylavik.cardtower,com.sylavik.calmsudoku,com.sylavik.minigolf", server.Address);
        Launch();
        Assert.False(Active(Promotion));
    }
}
