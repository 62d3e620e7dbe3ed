/*
 * Plays the game end to end through GameTest's command helpers. Each test launches a scene in a
 * chosen language and mode, then clicks, types, presses keys and lets game time pass. It checks
 * texts, sprites, active flags, PlayerPrefs and the lines printed to the captured console by the
 * engine, the ad SDK and the store. Expected texts are read from the game's resource files when
 * they exist, so the checks follow changes to those files. The last tests load the DOTween demo
 * scenes and call the JSON readers directly.
 */
using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
    const string Box = "Canvas/_subscriptionBox/", Consent = "Canvas/_adsConsent/", Slider = "Canvas/corousel/slider/";

    /// <summary>
    /// The Resources folder is copied next to the test binary, so this reads the same files the
    /// game uses.
    /// </summary>
    static string Resource(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name));

    static Sprite SpriteOf(string path) => Find(path).GetComponent<Image>().sprite;

    /// <summary>
    /// Eased tween positions after whole time steps are not exact, so x and y only need to be
    /// within 0.1; z is not checked.
    /// </summary>
    static void Near(float x, float y, Vector3 v)
    {
        Assert.InRange(v.x, x - 0.1f, x + 0.1f);
        Assert.InRange(v.y, y - 0.1f, y + 0.1f);
    }

    // The splash asks for the subscriber box and loads the game scene.
    [Fact]
    public void Splash_LoadsGameAndAsksForSubscriberBox()
    {
        Launch(scene: 0);
        // A null result shows that the splash scene's object is gone once the game scene has
        // loaded.
        Assert.Null(Find("NextScene"));
        Assert.True(Active(Home));
        Assert.True(Active(Box));
        // The default of -1 tells an unset key apart from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ShowSubscriberBox", -1));
    }

    // The home screen takes the variant's translations, background, buttons and colour.
    [Theory]
    [InlineData("EN", "Family", "Play", "Rules", "Rate us", 0xf78822)]
    [InlineData("FR", "Hot", "Jouer", "Règles", "Note-nous", 0xad1330)]
    public void Home_SetUpForTheVariant(string language, string mode, string play, string rules, string rate, int colour)
    {
        Launch(language, mode);
        Assert.Equal(play, Text(Home + "btn_play/Text"));
        Assert.Equal(rules, Text(Home + "btn_rules/txt_removeAds"));
        Assert.Equal(rate, Text(Home + "btn_rate/Text"));
        Assert.Equal("background_" + mode.ToUpper(), SpriteOf(Home + "img_background").name);
        Assert.Equal("button_" + mode.ToUpper(), SpriteOf(Home + "btn_rules").name);
        // For 0xf78822, shifting by 16 gives 0xf7 = 247, shifting by 8 and casting to byte keeps
        // 0x88 = 136, and the last cast keeps 0x22 = 34. The Color32 with alpha 255 is then
        // converted to Color for comparison.
        Assert.Equal((Color)new Color32((byte)(colour >> 16), (byte)(colour >> 8), (byte)colour, 255), Find(Home + "btn_play/Text").GetComponent<Text>().color);
    }

    // Lowest free or saved name, rename by typing and keyboard, remove on yes only, names saved.
    [Fact]
    public void Players_AddRenameRemoveAndSave()
    {
        // A name is saved for the second entry before launch. The first and third entries then
        // take the lowest free "Player n": 1 first, then 2, because the first entry already holds
        // Player 1.
        PlayerPrefs.SetString("player2", "Zed");
        Launch();
        Run("click " + Home + "btn_play", "wait 0.1", "click " + Users + "ADDUser", "wait 0.1", "click " + Users + "ADDUser", "wait 0.1");
        Assert.Equal(new[] { "Player 1", "Zed", "Player 2" }, new[] { 1, 2, 3 }.Select(i => Text(Users + "USER#" + i + "/Text")));
        // "USER" with no number is the first entry. The keyboard button opens typing for USER#2,
        // and "keyboard done" ends it.
        Run("type " + Users + "USER Alice", "click " + Users + "USER#2/btn_keyboard", "keyboard Bob", "wait 0.1", "keyboard done");
        Assert.Equal("Bob", Text(Users + "USER#2/Text"));
        Run("click " + Users + "USER#3/btn_remove");
        Assert.Equal("Do you want to delete Player 2 ?", Text(Ask + "error_message"));
        // Answering no must leave the entry in place; only yes, followed by a short wait, removes
        // it.
        Run("click " + Ask + "btn_no");
        Assert.NotNull(Find(Users + "USER#3"));
        Run("click " + Users + "USER#3/btn_remove", "click " + Ask + "btn_yes", "wait 0.1");
        Assert.Null(Find(Users + "USER#3"));
        Run(Continue);
        Assert.Equal(new[] { "Alice", "Bob" }, UI.playerName);
        Assert.Equal("Alice", PlayerPrefs.GetString("player1"));
        Assert.Equal("Bob", PlayerPrefs.GetString("player2"));
    }

    // Starting fills a blank name with the lowest free "Player n" and shows the play screen.
    [Fact]
    public void StartGame_FillsBlankNamesAndShowsPlay()
    {
        Launch();
        Run("click " + Home + "btn_play", "wait 0.1", "click " + Users + "ADDUser", "wait 0.1");
        // The quoted argument types a single space. Since USER#2 holds "Player 1", the blank first
        // name becomes "Player 2".
        Run("type " + Users + "USER \" \"", "type " + Users + "USER#2 Player 1", Continue);
        Assert.True(Active(Play));
        Assert.False(Active("Canvas/_ChoosePlayer"));
        Assert.Equal("Player 2", Text(Users + "USER/Text"));
        Assert.Equal(new[] { "Player 2", "Player 1" }, UI.playerName);
        Assert.Equal("Player 2", Text(Play + "txt_name"));
    }

    // Truth and dare from the pools, done +5, skip -2, next player, random, forfeit, round.
    [Fact]
    public void Turns_TruthDareDoneSkipNextRandomForfeit()
    {
        Launch();
        StartGame("Alice", "Bob");
        Assert.Equal("1st", Text(Play + "txt_roundNo"));
        Assert.Contains(Turn("truth", "done"), UI.thruth);
        Assert.Equal("Truth", Text(Round + "txt_typeOfGame"));
        Assert.Equal("Bob", Text(Play + "txt_name"));
        Assert.Contains(Turn("dare", "done"), UI.dare);
        Assert.Equal("Dare", Text(Round + "txt_typeOfGame"));
        Turn("dare", "skip");
        // Trace: Alice's truth done gives 5, Bob's dare done gives 5, and Alice's dare skip gives
        // 5 - 2 = 3.
        Assert.Equal(new[] { 3, 5 }, UI.playerScore);
        Assert.True(Active(Round + "_panelNotDone"));
        // Both players have had a turn, so the round counter has moved to its second round.
        Assert.Equal("2nd", Text(Play + "txt_roundNo"));
        Run("click " + Play + "gag/btn_gage", "wait 1");
        Assert.Contains(Text(Play + "gag/txt_down"), UI.gagesDare);
        Run("click " + Play + "gag/btn_nextAfterForfeit", "click " + Play + "btn_random", "wait 1");
        Assert.Equal("Alice", Text(Play + "txt_name"));
        // Random can choose either side, so the question is checked against both pools.
        Assert.Contains(Text(Round + "txt_up"), UI.thruth.Concat(UI.dare));
    }

    // The leaderboard puts the scores in order on the podium and closes.
    [Fact]
    public void Leaderboard_ShowsScoresSortedOnPodium()
    {
        Launch();
        StartGame("Alice", "Bob");
        // Alice skips from 0 and her expected score below is 0, not -2. Bob's done gives him 5.
        Turn("truth", "skip");
        Turn("dare", "done");
        Run("click " + Play + "btn_leaderboard", "wait 1");
        // itemPlayer1 is the top place and shows its score under place1_small; second place uses
        // place2_small.
        Assert.Equal("Bob", Text(Board + "itemPlayer1/txt_name"));
        Assert.Equal("5", Text(Board + "itemPlayer1/place1_small/txt_score"));
        Assert.Equal("Alice", Text(Board + "itemPlayer2/txt_name"));
        Assert.Equal("0", Text(Board + "itemPlayer2/place2_small/txt_score"));
        Run("click " + Board + "btn_close");
        Assert.False(Active("Canvas/leaderboardPanel"));
    }

    // Rules screen, back by button and back key; settings' new game resets scores and turn.
    [Fact]
    public void RulesScreen_BackKeySettingsAndNewGame()
    {
        Launch();
        Run("click " + Home + "btn_rules");
        Assert.True(Active("Canvas/_Rules"));
        Assert.False(Active(Home));
        Assert.Equal("Rules", Text("Canvas/_Rules/title"));
        // Only the file's first line is compared, with any '\r' removed so that CRLF files still
        // match.
        Assert.StartsWith(Resource("rules_EN.txt").Split('\n')[0].TrimEnd('\r'), Text("Canvas/_Rules/ScrollView/rules"));
        Run("click Canvas/_Rules/btn_back");
        Assert.True(Active(Home));
        Assert.False(Active("Canvas/_Rules"));
        // The Escape key must close the rules screen the same way as the back button.
        Run("click " + Home + "btn_rules", "key Escape", "wait 0.1");
        Assert.True(Active(Home));
        Assert.False(Active("Canvas/_Rules"));
        StartGame("Alice", "Bob");
        Turn("truth", "done");
        Run("click " + Play + "btn_settings", "wait 0.6");
        Assert.True(Active(Play + "settings"));
        Run("click " + Play + "settings/btn_newGame", "wait 0.6");
        Assert.False(Active(Play + "settings"));
        Assert.Equal(new[] { 0, 0 }, UI.playerScore);
        // New game sets PlayerNumber back to 1, which is the first player's turn.
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerNumber"));
    }

    // New game on the second player's turn in round 2: the play screen starts again on player 1, "1st", scores 0.
    [Fact]
    public void Settings_NewGameShowsTheFirstPlayerAndRound()
    {
        Launch();
        StartGame("Alice", "Bob");
        Turn("truth", "done");
        Turn("truth", "done");
        Turn("truth", "done");
        // Three turns go Alice, Bob, Alice, so it is Bob's turn in the second round. The wait lets
        // the play screen update.
        Run("wait 1");
        Assert.Equal("Bob", Text(Play + "txt_name"));
        Assert.Equal("2nd", Text(Play + "txt_roundNo"));
        Run("click " + Play + "btn_settings", "wait 0.6", "click " + Play + "settings/btn_newGame", "wait 1");
        Assert.Equal("Alice", Text(Play + "txt_name"));
        Assert.Equal("1st", Text(Play + "txt_roundNo"));
        Assert.Equal(new[] { 0, 0 }, UI.playerScore);
    }

    // Valentine pack bought: pack button done, popup on play, play all merges, Valentine only replaces.
    [Fact]
    public void Packs_ValentinePopupPlayAllOrValentineOnly()
    {
        // Storing 1 under the Valentine purchase key before launch makes the pack count as bought.
        PlayerPrefs.SetInt("Valentine2017", 1);
        Launch("EN", "Hot");
        Assert.False(Active(Home + "btn_packVal"));
        Assert.True(Active(Home + "btn_packValDONE"));
        var basic = UI.thruth.ToList();
        // The pack is read with the same call the game uses, so the expected list matches the
        // game's own list.
        var valentine = ReturnJSON.ReadingJSon("JSON/EN/hot/valentine/Verites_Valentine", "verites", "hot").ToList();
        Run("click " + Home + "btn_play");
        Assert.True(Active("Canvas/_ValentinePopUp"));
        Run("click Canvas/_ValentinePopUp/btn_playAll", "wait 0.1");
        Assert.False(Active("Canvas/_ValentinePopUp"));
        Assert.True(Active("Canvas/_ChoosePlayer"));
        // Assert.Equal compares sequences in order, so play all must add the Valentine truths
        // after the base ones.
        Assert.Equal(basic.Concat(valentine), UI.thruth);
        // Going back and choosing the Valentine-only button must replace the pool rather than add
        // to it.
        Run("click Canvas/_ChoosePlayer/btn_back", "wait 0.1", "click " + Home + "btn_play", "click Canvas/_ValentinePopUp/btn_playVal", "wait 0.1");
        Assert.True(Active("Canvas/_ChoosePlayer"));
        Assert.Equal(valentine, UI.thruth);
    }

    // Valentine pack not bought: its price button opens the subscription box, and play keeps the base truths.
    [Fact]
    public void Packs_UnboughtValentineButtonOpensSubscription()
    {
        Launch("EN", "Hot");
        var basic = UI.thruth.ToList();
        // Without the purchase, the Valentine-only choice opens the subscription box and closes
        // the popup.
        Run("click " + Home + "btn_packVal", "click Canvas/_ValentinePopUp/btn_playVal", "wait 0.1");
        Assert.True(Active(Box));
        Assert.False(Active("Canvas/_ValentinePopUp"));
        Run("click " + Box + "btn_close");
        StartGame("Alice");
        Assert.Equal(basic, UI.thruth);
        // Five turns must draw only from the base truths.
        Assert.All(Turns(5), truth => Assert.Contains(truth, basic));
    }

    // Subscription box in French: texts, file price, rules box, close with an ad, IsFromGame reset on quit.
    [Fact]
    public void Subscription_BoxTextsRulesCloseAndQuit()
    {
        // The phone is set to French before launch, and the ad and from-game flags are stored for
        // the splash scene to read.
        Phone("French", "reachable", "", Dead);
        PlayerPrefs.SetInt("CanShowAd", 1);
        PlayerPrefs.SetInt("IsFromGame", 1);
        Launch(scene: 0);
        Assert.Equal("Supprimer TOUTES les PUBS", Text(Box + "txt_removeAds"));
        Assert.Equal("Commencer", Text(Box + "btn_start/txt_subscribe"));
        Assert.Equal(Resource("txt_subFrA.txt"), Text(Box + "sv_terms/subscriptionText"));
        Run("click " + Box + "btn_termsOfUse");
        Assert.Equal(Resource("txt_rulesFrA.txt"), Text(Box + "rulesBox/rulesTxt"));
        Run("click " + Box + "rulesBox/btn_close");
        Assert.False(Active(Box + "rulesBox"));
        Run("click " + Box + "btn_close");
        Assert.False(Active(Box));
        // The leading "\n" makes the match start at the beginning of a printed line.
        Assert.Contains("\nSHOW AD FROM SUB", Output);
        Run("quit");
        // The default of 1 makes the check fail if the key is missing, not only when it holds 1.
        Assert.Equal(0, PlayerPrefs.GetInt("IsFromGame", 1));
    }

    // Consent texts and policy link; accepting is stored, passed on and hides it.
    [Fact]
    public void Consent_TextsLinkAndAccept()
    {
        Launch();
        Assert.Equal(Resource("txt_noticeEn.txt"), Text(Consent + "txt_notice"));
        Assert.Equal(Resource("txt_textEn.txt"), Text(Consent + "txt_textNotice"));
        Run("click " + Consent + "btn_privacyPolicy");
        Assert.Contains("OpenURL http://legal.example/legal/new/TruthOrDareEn.pdf", Output);
        Run("click " + Consent + "btn_yes");
        Assert.False(Active(Consent));
        // Accepting consent stores both flags as 1 and passes the opt-in to the ad SDK.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowPersonalizedAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("CanShowAd"));
        Assert.Contains("Enhance.ServiceTermsOptIn()", Output);
    }

    // Rate us opens the store page of the variant.
    [Theory]
    [InlineData("EN", "Family", "truthordare_family")]
    [InlineData("EN", "Picole", "truthordare_drinking")]
    [InlineData("FR", "Hot", "actionouverite_hot")]
    public void RateUs_OpensTheVariantsStorePage(string language, string mode, string app)
    {
        Launch(language, mode);
        Run("click " + Home + "btn_rate");
        // The trailing "\n" makes the whole id match, not just a prefix of a longer one.
        Assert.Contains(Google + "com.example." + app + "\n", Output);
    }

    // Other games show the pictures and open the links of the two other variants.
    [Theory]
    [InlineData("EN", "Family", "enHot", "enDrink", "truthordare_hot", "truthordare_drinking")]
    [InlineData("FR", "Picole", "frFamily", "frHot", "actionouverite_family", "actionouverite_hot")]
    public void OtherGames_ImagesAndLinks(string language, string mode, string picture1, string picture2, string app1, string app2)
    {
        Launch(language, mode);
        Assert.Equal(picture1, SpriteOf(Home + "otherGames/game1").name);
        Assert.Equal(picture2, SpriteOf(Home + "otherGames/game2").name);
        Run("click " + Home + "otherGames/game1", "click " + Home + "otherGames/game2");
        // Both links appear on consecutive output lines, in click order.
        Assert.Contains("id=com.sylavik." + app1 + "\n" + Google + "com.sylavik." + app2 + "\n", Output);
    }

    // Studio cards of the other games, store link, turned by arrow, swipe and on their own.
    [Fact]
    public void Slider_CardsDownloadArrowsSwipeAndAutoAdvance()
    {
        Launch();
        // Finds the one card among the slider's first three children whose local x is exactly 0;
        // Single throws if there is none or more than one.
        string Middle() => Enumerable.Range(0, 3).Select(i => Find(Slider).transform.GetChild(i)).Single(t => t.localPosition.x == 0).name;
        Assert.Equal(new[] { "Truth of dare Hot!", "Truth or dare Drinking!", "Would you rather!" }, new[] { 1, 2, 3 }.Select(i => Text(Slider + "ads" + i + "/icon/txt_title")));
        Run("click " + Slider + "ads1/icon/btn_download");
        // Card 1's download button opens its market page; the middle card before any move is ads2.
        Assert.Contains(Market + "com.sylavik.truthordare_hot", Output);
        Assert.Equal("ads2", Middle());
        Run("click Canvas/corousel/btn_moveRight", "wait 0.5");
        Assert.Equal("ads3", Middle());
        // Swiping ads1 by 300 moves the slider back one card, from ads3 to ads2.
        Run("swipe " + Slider + "ads1 300", "wait 0.5");
        Assert.Equal("ads2", Middle());
        // Four seconds without input advance the slider by one card on its own.
        Run("wait 4");
        Assert.Equal("ads3", Middle());
    }

    // The carousel buttons open three fixed store ids.
    [Fact]
    public void Carousel_OpensThreeFixedStoreIds()
    {
        Launch();
        Run("click " + Home + "Carousel/btn_left", "click " + Home + "Carousel/btn_mid", "click " + Home + "Carousel/btn_right");
        Assert.Contains("com.sylavik.freecell\n" + Market + "com.janedoe.guessit\n" + Market + "com.sylavik.drinkie\n", Output);
    }

    // Camera plug-in messages keep the status and load the saved picture.
    [Fact]
    public void Camera_StatusKeptAndSavedPictureLoaded()
    {
        // The copy puts a saved picture named Test.jpg in the data folder. The width check of 4
        // below expects that picture's size.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources/Sprites/All/players/player1.png"), Path.Combine(Data, "Test.jpg"));
        Launch();
        // "call" runs the named method on the object with the given argument. The getter prints
        // what it returned, which the assertions look for.
        Run("call Canvas/ReceiveMsgUnity ReceiveMsgUnity.ImageSavedStatusToCameraRoll saved", "call Canvas/ReceiveMsgUnity ReceiveMsgUnity.CurrentImageStatusGetter");
        Assert.Contains("CurrentImageStatusGetter returned saved\n", Output);
        Run("call Canvas/ReceiveMsgUnity ReceiveMsgUnity.ImageSavedStatus /photos/1.jpg", "call Canvas/ReceiveMsgUnity ReceiveMsgUnity.CurrentImageStatusGetter");
        Assert.Contains("CurrentImageStatusGetter returned /photos/1.jpg\n", Output);
        Assert.Equal(4, SpriteOf("Canvas/ReceiveMsgUnity/playerImage").texture.width);
    }

    // Other-games pictures half their grandparent's width; iOS restore button hidden.
    [Fact]
    public void Layout_WidthOfParentAndHideForAndroid()
    {
        Launch();
        // 540 is half of a grandparent width of 1080.
        Assert.Equal(540f, ((RectTransform)Find(Home + "otherGames/game1").transform).sizeDelta.x);
        // activeSelf is checked, so the button itself must be off, not just hidden by a parent.
        Assert.False(Find(Home + "btn_restoreIOS").activeSelf);
    }

    // The DOTween demos move, turn and squash their cubes over game time.
    [Fact]
    public void Tweens_BasicsAndSequencesMoveOverTime()
    {
        // The demo scenes are registered under free indices 2, 3 and 4. CubeA is expected at (-4,
        // 2) after one second and at (-2, 0) after two.
        EngineHost.RegisterScene(2, Scenes.Basics);
        EngineHost.LoadScene(2);
        Run("wait 1");
        Near(-4, 2, Find("Basics/CubeA").transform.position);
        Near(0, 2, Find("Basics/CubeB").transform.position);
        Run("wait 1");
        Near(-2, 0, Find("Basics/CubeA").transform.position);
        // The engine is reset so the Basics objects do not stay in the hierarchy while Sequences
        // runs.
        EngineHost.Reset();
        EngineHost.RegisterScene(3, Scenes.Sequences);
        EngineHost.LoadScene(3);
        Run("wait 2");
        Transform cube = Find("Sequences/Cube").transform;
        Near(4, 2, cube.position);
        // After two seconds the cube should have turned 135 degrees about y, within 0.1, and be
        // squashed to a y scale of 0.2, within 0.01.
        Assert.InRange(cube.localEulerAngles.y, 134.9f, 135.1f);
        Assert.InRange(cube.localScale.y, 0.19f, 0.21f);
    }

    // The app-store demo button opens the family edition's store page.
    [Fact]
    public void AppstoreDemo_ViewsAppInStore()
    {
        EngineHost.RegisterScene(4, Scenes.AppstoreTest);
        EngineHost.LoadScene(4);
        Run("click AppstoreTestScene/btn_viewApp");
        Assert.Contains(Market + "com.sylavik.truthordare_family\n", Output);
    }

    // The public JSON calls read packs and translations and parse JSON text.
    [Fact]
    public void PublicCalls_ReadJsonAndParse()
    {
        var truths = ReturnJSON.ReadingJSon("JSON/FR/PICOLE/verites", "verites", "fiesta");
        Assert.Equal(6, truths.Count);
        // Six fiesta truths are expected. The raw file must hold the last one, truths[5], as a
        // "fiesta" value written with ": " spacing.
        Assert.Contains("\"fiesta\": \"" + truths[5] + "\"", Resource("JSON/FR/PICOLE/verites.json"));
        // Entry 5 of the French translations is the play label, which the home test also expects.
        Assert.Equal("Jouer", LanguageJSON.ReadingJSon("JSON/ALL/translations", "french", "FR")[5]);
        // Value is read as a JsonElement: property a, index 1, gives 2.
        Assert.Equal(2, JSON.Parse("{ \"a\": [1, 2] }").Value.GetProperty("a")[1].GetInt32());
    }
}
