using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    const string Error = "Canvas/_PopUpError/";

    sealed class Store : IStoreController
    {
        public ProductCollection products { get; } = new ProductCollection(new Product(Purchaser.subscription, new ProductMetadata("3,49 €")));
    }

    // Skipping never takes a score below zero: 5, 3, 1, then 0.
    [Fact]
    public void Score_SkipStopsAtZero()
    {
        Launch();
        StartGame();
        Turn("truth", "done");
        Turn("truth", "skip");
        Turn("truth", "skip");
        Assert.Equal(1, UI.playerScore[0]);
        Turn("truth", "skip");
        Assert.Equal(0, UI.playerScore[0]);
    }

    // The turn passes to players 2 and 3, then wraps to player 1 and counts a new round.
    [Fact]
    public void Turns_PlayerNumberWrapsAndRoundCounts()
    {
        Launch();
        StartGame("Ann", "Ben", "Cat");
        foreach (string name in new[] { "Ben", "Cat", "Ann" })
        {
            Turn("dare");
            Assert.Equal(name, Text(Play + "txt_name"));
            Assert.Equal(name == "Ann" ? "2nd" : "1st", Text(Play + "txt_roundNo"));
        }
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerNumber"));
        Assert.Equal(2, UI.round);
    }

    // Round numbers take their English ordinal suffix, or the French "er" then "e".
    [Theory]
    [InlineData("EN", 1, "1st")]
    [InlineData("EN", 2, "2nd")]
    [InlineData("EN", 3, "3rd")]
    [InlineData("EN", 4, "4th")]
    [InlineData("EN", 11, "11th")]
    [InlineData("EN", 12, "12th")]
    [InlineData("EN", 13, "13th")]
    [InlineData("EN", 21, "21st")]
    [InlineData("EN", 22, "22nd")]
    [InlineData("EN", 23, "23rd")]
    [InlineData("FR", 1, "1er")]
    [InlineData("FR", 2, "2e")]
    public void Turns_RoundSuffix(string language, int round, string expected)
    {
        Launch(language);
        StartGame();
        UI.round = round - 1;
        Run("click " + Round + "btnNextPlayer");
        Assert.Equal(expected, Text(Play + "txt_roundNo"));
    }

    // Every entry of the pool comes up once before any repeats, then the pool starts again.
    [Theory]
    [InlineData("truth")]
    [InlineData("dare")]
    public void Turns_NoRepeatUntilPoolUsedUp(string side)
    {
        Launch();
        StartGame();
        var pool = (side == "truth" ? UI.thruth : UI.dare).ToList();
        var shown = Turns(2 * pool.Count, side);
        Assert.Equal(pool.OrderBy(s => s), shown.Take(pool.Count).OrderBy(s => s));
        Assert.Equal(pool.OrderBy(s => s), shown.Skip(pool.Count).OrderBy(s => s));
    }

    // With one own truth or dare, twenty turns all return and the own rule comes up.
    [Theory]
    [InlineData("truth")]
    [InlineData("dare")]
    public void Turns_OwnRuleComesUp(string side)
    {
        File.WriteAllText(Path.Combine(Data, side + ".txt"), "Tell your best joke\n");
        Launch();
        StartGame();
        var shown = Turns(20, side);
        Assert.Equal(20, shown.Count(s => s.Length > 0));
        Assert.Contains("Tell your best joke", shown);
    }

    // A fourth rule gets the "onlythree" error without the extra pack, and is added with it.
    [Fact]
    public void OwnRules_ThreeAtMostWithoutExtraPack()
    {
        Launch();
        StartGame();
        AddRule("One");
        AddRule("Two", true);
        AddRule("Three");
        AddRule("Four");
        Assert.True(Active(Error));
        Assert.Equal("Too bad!", Text(Error + "txt_titleError"));
        Assert.Equal("You can add up to three rules. Get the extra pack to add more.", Text(Error + "txt_messageError"));
        Assert.Equal(new[] { "One", "Three" }, Lines("truth.txt"));
        Run("click " + Error + "btn_reload");
        PlayerPrefs.SetInt("ExtraPack2017", 1);
        AddRule("Four");
        Assert.Equal(new[] { "One", "Three", "Four" }, Lines("truth.txt"));
        Assert.Equal(new[] { "Two" }, Lines("dare.txt"));
    }

    // At three rules an edit opens with the rule's text and saves the new one; adding a fourth is still refused.
    [Fact]
    public void OwnRules_EditAtThreeRulesWithoutExtraPack()
    {
        Launch();
        StartGame();
        AddRule("Sing a song");
        AddRule("Dance on a table");
        AddRule("Hop on one foot", true);
        Run("click " + Row + "btn_edit", "wait 0.5");
        Assert.False(Active(Error));
        Assert.Equal("Sing a song", Find(Form + "InputField").GetComponent<InputField>().text);
        Run("type " + Form + "InputField Sing loudly", "click " + Form + "img_done");
        Assert.Equal(new[] { "Sing loudly", "Dance on a table" }, Lines("truth.txt"));
        Assert.Equal(new[] { "Hop on one foot" }, Lines("dare.txt"));
        AddRule("Whistle");
        Assert.True(Active(Error));
        Assert.Equal("You can add up to three rules. Get the extra pack to add more.", Text(Error + "txt_messageError"));
        Assert.Equal(new[] { "Sing loudly", "Dance on a table" }, Lines("truth.txt"));
    }

    // A duplicate rule gets the "already added" error, a blank one adds nothing; one copy kept.
    [Fact]
    public void OwnRules_DuplicateAndBlankRefused()
    {
        Launch();
        StartGame();
        AddRule("Sing");
        AddRule("\" Sing \"");
        Assert.True(Active(Error));
        Assert.Equal("This rule is already in your list.", Text(Error + "txt_messageError"));
        Run("click " + Error + "btn_reload");
        AddRule("\"   \"");
        Assert.False(Active(Error));
        Assert.Equal(new[] { "Sing" }, Lines("truth.txt"));
        Assert.Single(UI.thruth, "Sing");
    }

    // Editing a truth into a dare moves the line to dare.txt, the list and the dare pool.
    [Fact]
    public void OwnRules_EditMovesRuleToTheOtherSide()
    {
        Launch();
        StartGame();
        AddRule("Dance");
        Run("click " + Row + "btn_edit", "wait 0.5", "click " + Form + "dareSide", "type " + Form + "InputField Dance now", "click " + Form + "img_done");
        Assert.Empty(Lines("truth.txt"));
        Assert.Equal(new[] { "Dance now" }, Lines("dare.txt"));
        Assert.Equal("Dance now", Text(Rules + "addedRules_panel/ScrollView/content/contentBlue(Clone)/txt_content"));
        Assert.Contains("Dance now", UI.dare);
        Assert.Contains("Dance now", UI.myOwnDares);
        Assert.Empty(UI.myOwnTruths);
    }

    // Editing a rule on its own side changes what comes up in play: the new text, never the old one.
    [Fact]
    public void OwnRules_EditedRuleReplacesItInPlay()
    {
        Launch();
        StartGame();
        AddRule("Hum");
        Run("click " + Row + "btn_edit", "wait 0.5", "type " + Form + "InputField Hum a tune", "click " + Form + "img_done");
        Assert.Equal(new[] { "Hum a tune" }, Lines("truth.txt"));
        Assert.Equal(new[] { "Hum a tune" }, UI.myOwnTruths);
        Run("click " + Rules + "addedRules_panel/btn_back");
        var shown = Turns(14);
        Assert.DoesNotContain("Hum", shown);
        Assert.Contains("Hum a tune", shown);
    }

    // A deleted rule leaves the file, the list and the pool, so it never comes up in play.
    [Fact]
    public void OwnRules_DeletedRuleNeverComesUp()
    {
        Launch();
        StartGame();
        AddRule("Whistle");
        Run("click " + Row + "btn_delete", "wait 0.1");
        Assert.Empty(Lines("truth.txt"));
        Assert.Null(Find(Row));
        Run("click " + Rules + "addedRules_panel/btn_back");
        var shown = Turns(14);
        Assert.DoesNotContain("Whistle", shown);
    }

    // The podium with 1, 2, 3 and 5 players: alphas, names, scores, and rows from place 4 on.
    [Theory]
    [InlineData(1, 0.2f, 0.2f)]
    [InlineData(2, 1f, 0.3f)]
    [InlineData(3, 1f, 1f)]
    [InlineData(5, 1f, 1f)]
    public void Leaderboard_Podium(int players, float second, float third)
    {
        Launch();
        StartGame(Enumerable.Range(1, players).Select(i => "P" + i).ToArray());
        for (int i = 0; i < players; i++)
        {
            UI.playerScore[i] = 5 * i;
        }
        Run("click " + Play + "btn_leaderboard", "wait 1");
        float[] alpha = { 1f, second, third };
        for (int place = 1; place <= 3; place++)
        {
            string item = Board + "itemPlayer" + place + "/";
            Assert.Equal(alpha[place - 1], Find(item).GetComponent<CanvasGroup>().alpha);
            Assert.Equal(place <= players ? "P" + (players + 1 - place) : "", Text(item + "txt_name"));
            Assert.Equal(place <= players ? (5 * (players - place)).ToString() : "0", Text(item + "place" + place + "_small/txt_score"));
        }
        Assert.Equal(Math.Max(0, players - 3), Find(Board + "ScrollView/content").transform.childCount);
        for (int place = 4; place <= players; place++)
        {
            string row = Board + "ScrollView/content/Place" + place + "/";
            Assert.Equal(place.ToString(), Text(row + "img_place/txt_place"));
            Assert.Equal((5 * (players - place)).ToString(), Text(row + "img_points/txt_points"));
            Assert.Equal("P" + (players + 1 - place), Text(row + "txt_name"));
        }
    }

    // The consent answer survives a second launch: screen hidden, answer passed on.
    [Theory]
    [InlineData("btn_no", 0, "Enhance.ServiceTermsOptOut()")]
    [InlineData("btn_yes", 1, "Enhance.ServiceTermsOptIn()")]
    public void Consent_AnswerSurvivesSecondLaunch(string button, int stored, string passedOn)
    {
        Launch();
        Run("click Canvas/_adsConsent/" + button);
        int mark = Output.Length;
        Launch();
        Assert.False(Active("Canvas/_adsConsent"));
        Assert.Equal(stored, PlayerPrefs.GetInt("ShowPersonalizedAds", -1));
        Assert.Contains(passedOn, Output.Substring(mark));
    }

    // The subscription box shows once after the splash, not on the next load, never when bought.
    [Fact]
    public void Subscription_ShownOnceAndNotWhenBought()
    {
        Launch(scene: 0);
        Assert.True(Active("Canvas/_subscriptionBox"));
        Run("click Canvas/_subscriptionBox/btn_close", "click " + Home + "btn_play", "wait 0.1", "click Canvas/_ChoosePlayer/btn_back", "wait 0.1");
        Assert.True(Active(Home));
        Assert.False(Active("Canvas/_subscriptionBox"));
        PlayerPrefs.SetInt("RemoveAds", 1);
        Launch(scene: 0);
        Assert.False(Active("Canvas/_subscriptionBox"));
    }

    // A ready store puts its local price in the subscription text.
    [Fact]
    public void Subscription_ShowsStorePriceWhenStoreReady()
    {
        Scenes.Register("EN", "Family");
        new GameObject("store").AddComponent<Purchaser>().OnInitialized(new Store(), null);
        EngineHost.LoadScene(0);
        Run("wait 0.1");
        string text = Text("Canvas/_subscriptionBox/sv_terms/subscriptionText");
        Assert.Contains("3,49 €", text);
        Assert.DoesNotContain("4.99€", text);
    }

    // With no players the "player" error shows its texts and OK closes it.
    [Fact]
    public void Errors_NoPlayersShowsPlayerError()
    {
        Launch();
        Run("click " + Home + "btn_play", "wait 0.1", "click " + Users + "USER/btn_remove", "click " + Ask + "btn_yes", "wait 0.1");
        Run(Continue);
        Assert.True(Active(Error));
        Assert.False(Active(Play));
        Assert.Equal("No players", Text(Error + "txt_titleError"));
        Assert.Equal("Add at least one player to start the game.", Text(Error + "txt_messageError"));
        Assert.Equal("OK", Text(Error + "btn_reload/txt_btnReloadError"));
        Run("click " + Error + "btn_reload");
        Assert.False(Active(Error));
    }

    // Extra pack and ads removed: extras merged on play, ten demo extras, bought buttons, tables lowered.
    [Fact]
    public void Packs_ExtraPackMergedAndBoughtStates()
    {
        PlayerPrefs.SetInt("ExtraPack2017", 1);
        PlayerPrefs.SetInt("RemoveAds", 1);
        Launch();
        var extra = ReturnJSON.ReadingJSon("JSON/EN/family/extra/extra_pack_verites", "extra_verites", "normal").ToList();
        int basic = UI.thruth.Count;
        UI._addDemoExtraRules();
        Assert.Equal(extra.Take(10).OrderBy(s => s), UI.thruth.Skip(basic).OrderBy(s => s));
        Assert.True(Active(Home + "btn_packValDONE"));
        Assert.True(Active(Home + "btn_extraPack/backPurcashed"));
        Assert.False(Active(Home + "btn_extraPack/back"));
        Assert.False(Find(Home + "btn_extraPack").GetComponent<Button>().interactable);
        Assert.Equal("EXTRA PACK\nPURCHASED !", Text(Home + "btn_extraPack/backPurcashed/txt_purchased"));
        Assert.Equal(30f, ((RectTransform)Find("Canvas/_Rules/ScrollView").transform).offsetMin.y);
        Run("click " + Home + "btn_play");
        Assert.All(extra, e => Assert.Contains(e, UI.thruth));
    }
}
