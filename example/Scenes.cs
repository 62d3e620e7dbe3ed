/*
 * Builds every scene as a tree of GameObjects and hands the builders to EngineHost by build index.
 * Register checks the language and mode, stores them in two static fields, and registers Splash
 * and Game; Game copies those fields into UISetup when the scene is built. Each builder makes an
 * inactive root with Root, hangs children under it with Node, Add, Btn, Scroll and Leaves, and
 * fills script fields either directly or by name through Set. The root is activated only at the
 * end. Several button lambdas capture locals that are assigned later in the same builder, so a
 * click reads whatever the local holds by then.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, the way the engine's scene files would hold them: every object
/// the scripts reach by field, Find, GetChild or sprite array, with the component they ask for, and
/// the buttons' On Click entries a designer would give them. Panels a player does not see at start
/// are left inactive.
/// </summary>
public static class Scenes
{
	/// <summary>What the game scene's inspector holds: UISetup.language and UISetup.GameMod.</summary>
	static string language = "EN";
	/// <summary>
	/// Game reads this when the scene is built, so Register must have set it before scene 1 loads.
	/// </summary>
	static UISetup.EnumGameMods mode = UISetup.EnumGameMods.Family;

	/// <summary>
	/// Sets the variant (EN or FR; Family, Hot or Picole) and registers scene 0 (splash) and scene 1
	/// (the game) with the engine, so SceneManager.LoadScene builds them.
	/// </summary>
	public static void Register(string language, string mode)
	{
		// A null language counts as EN, and upper-casing lets "fr" pass and be stored as "FR".
		string lang = (language ?? "EN").ToUpperInvariant();
		if (lang != "EN" && lang != "FR")
		{
			throw new ArgumentException("unknown language '" + language + "' (EN or FR)");
		}
		// Enum.TryParse is case-insensitive, so "hot" gives Hot, but it also accepts any integer
		// string; IsDefined rejects numbers that are not declared members.
		UISetup.EnumGameMods parsed;
		if (!Enum.TryParse(mode ?? "Family", true, out parsed) || !Enum.IsDefined(typeof(UISetup.EnumGameMods), parsed))
		{
			throw new ArgumentException("unknown mode '" + mode + "' (Family, Hot or Picole)");
		}
		// The statics change only after both checks pass, so an invalid call leaves the earlier
		// variant and registrations as they were.
		Scenes.language = lang;
		Scenes.mode = parsed;
		// Only the builder method is registered here; it reads language and mode when the scene is
		// actually built.
		EngineHost.RegisterScene(0, Splash);
		EngineHost.RegisterScene(1, Game);
	}

	/// <summary>Scene 0: one object with NextScene, which asks for the subscriber box and loads scene 1.</summary>
	public static void Splash()
	{
		GameObject root = Root("NextScene");
		// The component is added while the root is inactive, so it does not wake before the scene
		// is complete.
		root.AddComponent<NextScene>();
		root.SetActive(true);
	}

	/// <summary>DOTween demo: two cubes moved back and forth by Basics.</summary>
	public static void Basics()
	{
		GameObject root = Root("Basics");
		// The cube fields are set before activation, so Basics already has both transforms when it
		// wakes.
		Basics basics = root.AddComponent<Basics>();
		basics.cubeA = Node(root.transform, "CubeA").transform;
		basics.cubeB = Node(root.transform, "CubeB").transform;
		// The cubes start at x = -2 and x = 2, four units apart, mirrored around the root.
		basics.cubeA.localPosition = new Vector3(-2, 0, 0);
		basics.cubeB.localPosition = new Vector3(2, 0, 0);
		root.SetActive(true);
	}

	/// <summary>DOTween demo: one target moved, turned and squashed by a sequence.</summary>
	public static void Sequences()
	{
		GameObject root = Root("Sequences");
		// Adds the component and sets its target in one expression, still before the root is
		// activated.
		root.AddComponent<Sequences>().target = Node(root.transform, "Cube").transform;
		root.SetActive(true);
	}

	/// <summary>App-store plug-in demo: a button that views this game's family edition in the store.</summary>
	public static void AppstoreTest()
	{
		GameObject root = Root("AppstoreTestScene");
		AppstoreTestScene test = root.AddComponent<AppstoreTestScene>();
		// The store identifier is set before activation, so the component already has it when it
		// wakes.
		test.m_appID_Android = "com.sylavik.truthordare_family";
		// A click on btn_viewApp calls OnButtonClick with the literal argument "ViewApp".
		Btn(root.transform, "btn_viewApp", () => test.OnButtonClick("ViewApp"));
		root.SetActive(true);
	}

	/// <summary>
	/// Scene 1, the whole game. Built under the inactive root "Canvas" and activated once every
	/// field is set, so no script wakes half-joined.
	/// </summary>
	public static void Game()
	{
		GameObject root = Root("Canvas");
		Transform canvas = root.transform;
		// Size casts to RectTransform, so this needs the canvas transform to be one; it gives a
		// 1080 by 1920 portrait canvas.
		Size(canvas, 1080, 1920);

		// Managers: UISetup and Functionality share one object (they find each other with GetComponent).
		GameObject manager = Node(canvas, "GameManager");
		UISetup ui = manager.AddComponent<UISetup>();
		Functionality f = manager.AddComponent<Functionality>();
		// AddDelete and LeaderboardRules live on the manager object too, but they get their
		// partners through fields set just below.
		AddDelete addDelete = manager.AddComponent<AddDelete>();
		LeaderboardRules boards = manager.AddComponent<LeaderboardRules>();
		HeightOfRules heights = manager.AddComponent<HeightOfRules>();
		// Carries the variant chosen by Register into the inspector fields UISetup reads.
		ui.language = language;
		ui.GameMod = mode;
		addDelete.gameManager = ui;
		boards.functionality = f;
		Advertisement ads = Node(canvas, "Advertisement").AddComponent<Advertisement>();
		Purchaser purchaser = Node(canvas, "Purchaser").AddComponent<Purchaser>();
		Node(canvas, "FBIntegration").AddComponent<FBIntegration>();
		ReceiveMsgUnity camera = Node(canvas, "ReceiveMsgUnity").AddComponent<ReceiveMsgUnity>();
		// The image is a child of the ReceiveMsgUnity object and is stored in its playerImage
		// field.
		camera.playerImage = Add<Image>(camera.transform, "playerImage");
		// Stays null until the consent screen is built near the end; the lambdas that use it read
		// the variable when clicked, not now.
		adsPrivacyPolicy consent = null;

		// Home screen.
		Transform home = Node(canvas, "_Home").transform;
		Size(home, 1080, 1920);
		f._Home = home.gameObject;
		// Leaves writes each new component into the owner's public field of the same name, so
		// names here must match fields on UISetup exactly.
		Leaves<Image>(ui, home, "img_background", "img_logo");
		ui.btn_play = Btn(home, "btn_play", f._ShowChoosePlayer);
		Add<Text>(ui.btn_play.transform, "Text");
		ui.btn_rules = Btn(home, "btn_rules", f._ShowRules);
		Add<Text>(ui.btn_rules.transform, "txt_removeAds");
		ui.btn_rate = Btn(home, "btn_rate", f._rateUs);
		Add<Text>(ui.btn_rate.transform, "Text");
		ui.image_rateUs = Add<Image>(ui.btn_rate.transform, "image_rateUs").gameObject;
		// This button passes 0 to _showRewardedVideo; the trial popup's btn_try passes 1.
		ui.btn_removeAds1Hour = Btn(home, "btn_removeAds1Hour", () => ads._showRewardedVideo(0));
		// The times text goes into a field of Functionality, not UISetup.
		Leaves<Text>(f, ui.btn_removeAds1Hour.transform, "times");
		Button packVal = Btn(home, "btn_packVal", ui._showSubscriptionBox);
		Leaves<Text>(ui, packVal.transform, "txt_price");
		// btn_packValDONE is inactive and has only an Image, no Button, so clicking it is refused.
		Node(home, "btn_packValDONE", false).AddComponent<Image>();
		ExtraBtn extra = Node(home, "btn_extraPack").AddComponent<ExtraBtn>();
		extra.uiSetup = ui;
		// This overload puts the Image and Button on btn_extraPack itself rather than on a new
		// child.
		extra.removeAds = Btn(extra.gameObject, ui._showSubscriptionBox);
		extra.back = Add<Image>(extra.transform, "back");
		Leaves<Image>(extra, extra.back.transform, "leftImage");
		Leaves<Text>(extra, extra.back.transform, "txt_notPurchased");
		extra.backPurcashed = Add<Image>(extra.transform, "backPurcashed");
		Leaves<Image>(extra, extra.backPurcashed.transform, "rightImagePurchased");
		Leaves<Text>(extra, extra.backPurcashed.transform, "txt_purchased");
		// Each of the eight sprite fields is found by name; for example backSpr gets a blank
		// sprite named "extraPack_backSpr".
		foreach (string sprite in new[] { "backSpr", "leftImageSpr", "backPurcashedSpr", "rightImagePurchasedSpr", "backSpr2", "leftImageSpr2", "backPurchasedSpr2", "rightImagePurchasedSpr2" })
		{
			Set(extra, sprite, Blank("extraPack_" + sprite));
		}
		Button pp = Btn(home, "btn_pp", () => consent._showPrivacyPolicy());
		Leaves<Text>(ui, pp.transform, "txt_pp");
		// btn_restoreIOS has no On Click entries; it only carries HideForAndroid.
		Btn(home, "btn_restoreIOS").gameObject.AddComponent<HideForAndroid>();
		OtherGames others = Node(home, "otherGames").AddComponent<OtherGames>();
		others.uiSetup = ui;
		// Btn added an Image to game1, so GetComponent<Image> finds that same Image for the field.
		others.game1 = Btn(others.transform, "game1", others._firstAppLink).GetComponent<Image>();
		others.game2 = Btn(others.transform, "game2", others._secondAppLink).GetComponent<Image>();
		others.game1.gameObject.AddComponent<WidthOfParent>();
		others.game2.gameObject.AddComponent<WidthOfParent>();
		CrossPromotion promotion = Node(home, "crossPromotion").AddComponent<CrossPromotion>();
		// Makes app1 to app3, each with a txt_name and a nested btn_free holding a Text; none of
		// these buttons has listeners.
		for (int i = 1; i <= 3; i++)
		{
			Button app = Btn(promotion.transform, "app" + i);
			Add<Text>(app.transform, "txt_name");
			Add<Text>(Btn(app.transform, "btn_free").transform, "Text");
		}
		Add<Text>(promotion.transform, "txt_otherApps");
		Btn(home, "btn_like", promotion._likeButton);
		Btn(home, "btn_tweet", promotion._tweetButton);
		Carousel carousel = Node(home, "Carousel").AddComponent<Carousel>();
		Btn(carousel.transform, "btn_left", carousel._leftApp);
		Btn(carousel.transform, "btn_mid", carousel._midApp);
		Btn(carousel.transform, "btn_right", carousel._rightApp);

		// The studio's carousel of cards, shown over the home screen.
		GameObject corousel = Node(canvas, "corousel");
		ui.corousel = corousel;
		SliderOurAds slider = Node(corousel.transform, "slider").AddComponent<SliderOurAds>();
		slider.uiSetup = ui;
		slider.gameManager = ui;
		for (int i = 1; i <= 3; i++)
		{
			GameObject card = Node(slider.transform, "ads" + i);
			// The cards sit side by side 1000 apart: i = 1 gives x = -1000, i = 2 gives 0, i = 3
			// gives 1000, all at y = 150.
			card.transform.localPosition = new Vector3((i - 2) * 1000, 150, 0);
			Transform icon = Add<Image>(card.transform, "icon").transform;
			foreach (string name in new[] { "txt_title", "txt_message", "txt_titleS", "txt_messageS" })
			{
				Add<Text>(icon, name);
			}
			Add<Text>(Btn(icon, "btn_download").transform, "Text");
		}
		// These two buttons get no On Click entries here.
		slider.btn_moveLeft = Btn(corousel.transform, "btn_moveLeft");
		slider.btn_moveRight = Btn(corousel.transform, "btn_moveRight");
		// Index i pairs both arrays, so allTexturesEN[2] is "card_drinking_EN" and
		// allTexturesFR[2] is "card_drinking_FR".
		string[] games = { "family", "hot", "drinking", "wouldyourather" };
		slider.allTexturesEN = new Sprite[4];
		slider.allTexturesFR = new Sprite[4];
		for (int i = 0; i < 4; i++)
		{
			slider.allTexturesEN[i] = Blank("card_" + games[i] + "_EN");
			slider.allTexturesFR[i] = Blank("card_" + games[i] + "_FR");
		}

		// Rules screen.
		Transform rulesScreen = Node(canvas, "_Rules", false).transform;
		f._Rules = rulesScreen.gameObject;
		Leaves<Text>(ui, rulesScreen, "title");
		// This ScrollView is also one of the two tables handed to HeightOfRules at the end.
		GameObject rulesView = Scroll(rulesScreen, "ScrollView");
		Leaves<Text>(ui, rulesView.transform, "rules");
		// Builds the back button and puts its label into ui.txt_backButton1 in a single nested
		// call.
		Leaves<Text>(ui, Btn(rulesScreen, "btn_back", f._ShowHomeScreenFromRules).transform, "txt_backButton1");

		// Player list screen.
		Transform choose = Node(canvas, "_ChoosePlayer", false).transform;
		f._ChoosePlayer = choose.gameObject;
		Leaves<Image>(ui, choose, "img_smallLogo");
		Leaves<Text>(ui, choose, "txt_whoIsPlaying");
		ui.user_content = Node(choose, "user_content").transform;
		// ADDUser is the first child of user_content and is stored as ui.addPanel.
		ui.addPanel = Btn(ui.user_content, "ADDUser", ui._addPlayer).gameObject;
		Leaves<Text>(ui, ui.addPanel.transform, "addAPlayer");
		// The lambda always passes 0 to _ShowFirstPlay.
		Leaves<Text>(ui, Btn(choose, "btn_continue", () => f._ShowFirstPlay(0)).transform, "txt_buttonContinue");
		Btn(choose, "btn_back", f._ShowHomeScreen);
		// The template is built inactive, so UISetup's copies are what the player sees.
		ui.userPanel = PlayerPanel(choose, ui);
		// The removal confirmation starts hidden; its yes and no buttons go to UISetup.
		ui.removePlayerPanel = Node(choose, "removePlayerPanel", false).transform;
		Transform ask = Add<Image>(ui.removePlayerPanel, "panel").transform;
		Add<Text>(ask, "error_title");
		Add<Text>(ask, "error_message");
		Add<Text>(Btn(ask, "btn_no", ui._removePlayerNo).transform, "txt_dont_delete_player");
		Add<Text>(Btn(ask, "btn_yes", ui._removePlayerYes).transform, "txt_delete_player");

		// Play screen: the choice, the question, the forfeit and the settings.
		Transform play = Node(canvas, "_Play", false).transform;
		f._Play = play.gameObject;
		play.gameObject.AddComponent<Animator>();
		// _Finish is made here, before the share button whose lambda captures finish, even though
		// its content is filled in later.
		GameObject finish = Node(canvas, "_Finish", false);
		f._Finish = finish;
		// Null until the leaderboard is built; the btn_leaderboard lambda reads it on click.
		LocalLeaderboard board = null;
		Leaves<Image>(ui, play, "img_background_play");
		Btn(play, "btn_home", f._GoBackToHomeScreen);
		// The two entries run in the given order: the panel is shown first, then the view is
		// refreshed.
		Btn(play, "btn_leaderboard", () => boards._showPanel(0), () => board._refreshTheView());
		Button addRule = Btn(play, "btn_addRule", () => boards._showPanel(1));
		Leaves<Text>(ui, addRule.transform, "txt_addRule");
		GameObject settings = null;
		// settings is still null here; the lambda reads it on click, after it is assigned below.
		Btn(play, "btn_settings", f._ShowSettings, () => settings.SetActive(true));
		Btn(play, "btn_share", () => finish.SetActive(true));
		Leaves<Text>(ui, play, "txt_roundNo", "txt_name", "txt_OnYourTurn", "txt_thruth1", "txt_dare1");
		f.tButton = Btn(play, "btn_truth", f._showSecondRoundT);
		Leaves<Text>(ui, f.tButton.transform, "txt_buttonTruth");
		Leaves<Text>(ui, play, "txt_or");
		f.dButton = Btn(play, "btn_dare", f._showSecondRoundD);
		Leaves<Text>(ui, f.dButton.transform, "txt_buttonDare");
		f.rButton = Btn(play, "btn_random", f._showSecondRoundR);
		Leaves<Text>(ui, f.rButton.transform, "txt_random");
		Transform round = Node(play, "secondRound").transform;
		Leaves<Text>(ui, round, "txt_typeOfGame", "txt_up", "txt_doneWithTruthOrDare");
		f.doneButton1 = Btn(round, "btn_done", f._doneTOrD);
		Leaves<Text>(ui, f.doneButton1.transform, "txt_done", "pointsLeft1", "pointsRight1");
		f.doneButton2 = Btn(round, "btn_skip", f._skipTorD);
		Leaves<Text>(ui, f.doneButton2.transform, "txt_pass", "pointsLeft2", "pointsRight2");
		f._panelDone = Node(round, "_panelDone", false);
		Leaves<Text>(ui, f._panelDone.transform, "txt_wellPlayed", "txt_nameSuccess");
		f._panelNotDone = Node(round, "_panelNotDone", false);
		Leaves<Text>(ui, f._panelNotDone.transform, "txt_tooBad", "txt_nameFailed");
		// The finish-panel check runs first, then the next first round is shown.
		ui.btnNextPlayer = Btn(round, "btnNextPlayer", f._showFinishPanel, f._showFirstRound);
		Transform gag = Node(play, "gag").transform;
		Leaves<Text>(ui, gag, "txt_down");
		Add<Text>(Btn(gag, "btn_gage", f._showGag).transform, "Text");
		Btn(gag, "btn_nextAfterForfeit", f._showGag, f._showFirstRound);
		settings = Node(play, "settings", false);
		// Four entries, in order: reset the game, show the first round, hide settings in
		// Functionality, then deactivate the panel.
		Leaves<Text>(ui, Btn(settings.transform, "btn_newGame", f._resetGame, f._showFirstRound, f._HideSettings, () => settings.SetActive(false)).transform, "txt_newGame");
		Leaves<Text>(ui, Btn(settings.transform, "btn_restore").transform, "txt_restorePurchases");
		Leaves<Text>(ui, Btn(settings.transform, "btn_back", f._HideSettings, () => settings.SetActive(false)).transform, "txt_backButton3");

		// Share screen.
		Leaves<Image>(ui, finish.transform, "img_player_finalScreen1", "img_player_finalScreen2");
		Leaves<Text>(ui, finish.transform, "txt_nameFinalScreen", "txt_descriptionFinalScreen");
		ui.btn_SharewithFriends = Btn(finish.transform, "btn_SharewithFriends");
		Add<Text>(ui.btn_SharewithFriends.transform, "Text");
		Btn(finish.transform, "btn_close", () => finish.SetActive(false));

		// Leaderboard: the podium, then rows from the fourth place.
		boards.leaderboardPanel = Node(canvas, "leaderboardPanel", false);
		// LocalLeaderboard is added to the inactive panel, so it does not wake until the panel is
		// shown.
		board = boards.leaderboardPanel.AddComponent<LocalLeaderboard>();
		board.setup = ui;
		Transform back = Add<Image>(boards.leaderboardPanel.transform, "img_back").transform;
		board.itemPlayers1to3 = new GameObject[3];
		for (int i = 1; i <= 3; i++)
		{
			GameObject item = Node(back, "itemPlayer" + i);
			item.AddComponent<CanvasGroup>();
			Add<Text>(item.transform, "txt_name");
			Add<Text>(Add<Image>(item.transform, "place" + i + "_small").transform, "txt_score");
			// Place i goes to index i - 1, so itemPlayer1 is itemPlayers1to3[0].
			board.itemPlayers1to3[i - 1] = item;
		}
		// Rows from fourth place go under ScrollView/content, copied from the inactive placeholder
		// below.
		board.content = Node(Scroll(back, "ScrollView").transform, "content").transform;
		board.itemPlayerPlaceHolder = Node(back, "itemPlayerPlaceHolder", false);
		Add<Text>(Add<Image>(board.itemPlayerPlaceHolder.transform, "img_place").transform, "txt_place");
		Add<Text>(Add<Image>(board.itemPlayerPlaceHolder.transform, "img_points").transform, "txt_points");
		Add<Text>(board.itemPlayerPlaceHolder.transform, "txt_name");
		// Every close and back button of these panels passes 4 to _showPanel.
		Btn(back, "btn_close", () => boards._showPanel(4));

		// The player's own rules: none yet, the list, and the add/edit panel.
		boards.master_panel_rules = Node(canvas, "master_panel_rules", false);
		Transform rulesRoot = boards.master_panel_rules.transform;
		boards.noRules_panel = Node(rulesRoot, "noRules_panel", false);
		Leaves<Text>(ui, boards.noRules_panel.transform, "txt_youHaveNotAddedAnyRules");
		Leaves<Text>(ui, Btn(boards.noRules_panel.transform, "btn_createARule", () => boards._showPanel(3)).transform, "txt_createARule");
		Btn(boards.noRules_panel.transform, "btn_back", () => boards._showPanel(4));
		boards.addedRules_panel = Node(rulesRoot, "addedRules_panel", false);
		Transform list = boards.addedRules_panel.transform;
		Leaves<Text>(ui, list, "txt_yourRules", "truthInRules", "daresInRuels");
		GameObject listView = Scroll(list, "ScrollView");
		// Added rules are listed under this content transform.
		addDelete.challengeParent = Node(listView.transform, "content").transform;
		addDelete.tryToAddRule = Btn(list, "btn_addARule", () => boards._showPanel(3));
		Leaves<Text>(ui, addDelete.tryToAddRule.transform, "txt_addARule");
		Leaves<Text>(ui, Btn(list, "btn_back", () => boards._showPanel(4)).transform, "txt_backButton2");
		// true marks contentBlue and false marks contentRed; RuleRow passes the flag to
		// _removeChallenge.
		addDelete.contentBlue = RuleRow(list, "contentBlue", addDelete, true);
		addDelete.contentRed = RuleRow(list, "contentRed", addDelete, false);
		boards.addARule_panel = Node(rulesRoot, "addARule_panel", false);
		Transform form = Add<Image>(boards.addARule_panel.transform, "panel_addARule").transform;
		Leaves<Text>(ui, form, "txt_chooseTheCategory");
		addDelete.truthSide = Btn(form, "truthSide", addDelete._selectT).gameObject;
		// Set is used directly because the child is named "Text" while the UISetup field is
		// truthInRules2.
		Set(ui, "truthInRules2", Add<Text>(addDelete.truthSide.transform, "Text"));
		Add<Image>(addDelete.truthSide.transform, "btn_selected");
		addDelete.dareSide = Btn(form, "dareSide", addDelete._selectD).gameObject;
		Set(ui, "daresInRules2", Add<Text>(addDelete.dareSide.transform, "Text"));
		Add<Image>(addDelete.dareSide.transform, "btn_selected");
		addDelete.selectedCircle = Blank("circle_selected");
		addDelete.unSelectedCircle = Blank("circle_unselected");
		InputField ruleField = Add<InputField>(form, "InputField");
		addDelete.challengeField = Add<Text>(ruleField.transform, "Text");
		// Links the field to its Text child so the entered text shows there.
		ruleField.textComponent = addDelete.challengeField;
		Leaves<Text>(ui, ruleField.transform, "txt_writeYourRuleHere");
		Leaves<Text>(ui, Btn(form, "img_done", addDelete._checkTheTorD).transform, "txt_IApprove");
		Btn(form, "btn_back", () => boards._showPanel(1));
		// Both ScrollViews made above, the rules text and the own-rules list.
		heights.tables = new GameObject[] { rulesView, listView };

		// Popups: extra-pack trial, Valentine pack, errors.
		ui.popUpTryFree = Node(canvas, "popUpTryFree", false);
		Transform middle = Add<Image>(ui.popUpTryFree.transform, "img_middle").transform;
		Leaves<Text>(ui, middle, "txt_doYouWantToTryOurExtraPack", "txt_extraTruthsAndDares");
		// The trial popup passes 1 to the same rewarded-video method that btn_removeAds1Hour calls
		// with 0.
		Leaves<Text>(ui, Btn(middle, "btn_try", () => ads._showRewardedVideo(1)).transform, "txt_watchAVideoToTry");
		Leaves<Text>(ui, Btn(middle, "btn_getThePack", ui._showSubscriptionBox).transform, "txt_getThePack");
		Btn(middle, "btn_close", ui._hideTryFreePopUp);
		f._ValentinePopUp = Node(canvas, "_ValentinePopUp", false);
		Transform valentine = f._ValentinePopUp.transform;
		Leaves<Text>(ui, valentine, "txt_valPack", "txt_valDescription", "txt_valUnlocked");
		Leaves<Text>(ui, Btn(valentine, "btn_unlockVal").transform, "txt_unlockVal");
		Leaves<Text>(ui, Btn(valentine, "btn_playVal", f._playValentines).transform, "txt_playVall");
		Leaves<Text>(ui, valentine, "txt_allPack", "txt_allDescription");
		Leaves<Text>(ui, Btn(valentine, "btn_playAll", f._playAll).transform, "txt_playAll");
		Btn(valentine, "btn_close", f._ShowHideValentinePopUp);
		f._PopUpError = Node(canvas, "_PopUpError", false);
		Leaves<Text>(ui, f._PopUpError.transform, "txt_titleError", "txt_messageError");
		Leaves<Text>(ui, Btn(f._PopUpError.transform, "btn_reload", () => f._PopUpError.SetActive(false)).transform, "txt_btnReloadError");
		f._PopUpError2Buttons = Node(canvas, "_PopUpError2Buttons", false);
		Transform twoButtons = f._PopUpError2Buttons.transform;
		Leaves<Text>(ui, twoButtons, "error2ButtonTitle", "error2ButtonMessage");
		Leaves<Text>(ui, Btn(twoButtons, "btn_yes", f._ShowHomeScreen).transform, "error2ButtonYes");
		Leaves<Text>(ui, Btn(twoButtons, "btn_no", f._show2ButtonPopUpError).transform, "error2ButtonNo");

		// Ads consent screen: active at start, it hides itself once answered.
		consent = Node(canvas, "_adsConsent").AddComponent<adsPrivacyPolicy>();
		Leaves<Text>(consent, consent.transform, "txt_notice", "txt_textNotice");
		// Accepting runs consent._accept first, then f._allowAds; the Text under the button is
		// what goes into btn_yes.
		consent.btn_yes = Add<Text>(Btn(consent.transform, "btn_yes", consent._accept, f._allowAds).transform, "Text");
		consent.btn_no = Add<Text>(Btn(consent.transform, "btn_no", consent._refuse).transform, "Text");
		Btn(consent.transform, "btn_privacyPolicy", consent._showPrivacyPolicy);

		// Subscription box: active at start, it hides itself unless the splash asked for it.
		Subscription box = Node(canvas, "_subscriptionBox").AddComponent<Subscription>();
		ui.subscriptionBox = box.gameObject;
		box.purchaser = purchaser;
		Leaves<Text>(box, box.transform, "txt_nameOfProject", "txt_removeAds", "txt_unlimitedGames", "txt_unlockAllFeatures");
		Button start = Btn(box.transform, "btn_start");
		// btn_start is sized to 600 by 120 and stored as a RectTransform, which again needs the
		// cast to hold.
		Size(start.transform, 600, 120);
		box.btn_start = (RectTransform)start.transform;
		Leaves<Text>(box, start.transform, "txt_subscribe");
		box.sv_terms = (RectTransform)Scroll(box.transform, "sv_terms").transform;
		Leaves<Text>(box, box.sv_terms, "subscriptionText");
		Button restore = Btn(box.transform, "btn_restore");
		box.btn_restore = (RectTransform)restore.transform;
		Leaves<Text>(box, restore.transform, "txt_restorePurchases");
		Leaves<Text>(box, Btn(box.transform, "btn_termsOfUse", () => box._showRulesBox(1)).transform, "txt_termsOfUse");
		Leaves<Text>(box, Btn(box.transform, "btn_privacyPolicy", consent._showPrivacyPolicy).transform, "txt_PrivacyPolicy");
		Btn(box.transform, "btn_close", box._disableAndShowAd);
		box.rulesBox = Node(box.transform, "rulesBox", false);
		Leaves<Text>(box, box.rulesBox.transform, "rulesTxt");
		Btn(box.rulesBox.transform, "btn_close", () => box._showRulesBox(0));

		// Labels typed in the inspector; the scripts replace them only for a French phone.
		consent.btn_yes.text = "Continue";
		consent.btn_no.text = "NO";
		box.txt_subscribe.text = "Start";
		box.txt_removeAds.text = "Remove ALL ADS";
		box.txt_unlimitedGames.text = "UNLIMITED games as a subscriber";
		box.txt_unlockAllFeatures.text = "Unlock ALL features";
		box.txt_restorePurchases.text = "Restore purchases";
		box.txt_termsOfUse.text = "Terms of use";
		box.txt_PrivacyPolicy.text = "Privacy policy";

		// The sprite order is fixed by the arrays: Family, Hot and Picole, then truth before dare.
		ui.rulesAndRate = new[] { Blank("button_FAMILY"), Blank("button_HOT"), Blank("button_PICOLE") };
		ui.backgrounds = new[] { Blank("background_truth"), Blank("background_dare") };
		ui.buttonBackgrounds = new[] { Blank("button_truth"), Blank("button_dare") };
		// Activated last, once every field and listener is in place.
		root.SetActive(true);
	}

	/// <summary>
	/// The player panel template: its own InputField shows the name in "Text"; the keyboard writes
	/// into the child "InputField", whose text shows in "InputField/Text". PlayerPanelLinks joins
	/// the two fields in every copy.
	/// </summary>
	static GameObject PlayerPanel(Transform parent, UISetup ui)
	{
		// The template is created inactive, so its own InputField and PlayerPanelLinks do not wake
		// on the template itself.
		GameObject panel = Node(parent, "userPanel", false);
		panel.AddComponent<Image>();
		InputField name = panel.AddComponent<InputField>();
		name.textComponent = Add<Text>(panel.transform, "Text");
		Add<Text>(panel.transform, "Placeholder");
		// The inner field and its Text are separate from the panel's own field and its Text, which
		// is what PlayerPanelLinks keeps in step.
		InputField inner = Add<InputField>(panel.transform, "InputField");
		inner.textComponent = Add<Text>(inner.transform, "Text");
		Add<Image>(panel.transform, "user_picture");
		Btn(panel.transform, "btn_remove", ui._removePlayers);
		Btn(panel.transform, "btn_keyboard", ui._OpenKeyBoard);
		// Added last so that its Awake finds the child InputField already in place.
		panel.AddComponent<PlayerPanelLinks>();
		return panel;
	}

	/// <summary>A row template of the own-rules list: the rule's text, delete and edit buttons.</summary>
	static GameObject RuleRow(Transform parent, string name, AddDelete addDelete, bool isDare)
	{
		// Rows start inactive as templates; AddDelete is given them to copy.
		GameObject row = Node(parent, name, false);
		row.AddComponent<Image>();
		Add<Text>(row.transform, "txt_content");
		// The lambda captures isDare for this row, so each template deletes on its own side.
		Btn(row.transform, "btn_delete", () => addDelete._removeChallenge(isDare));
		Btn(row.transform, "btn_edit", addDelete._editChallenges);
		return row;
	}

	/// <summary>
	/// Has no parent, so it becomes a scene root; it is inactive from the start.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		return root;
	}

	/// <summary>
	/// A new object under parent; it is made inactive before anything is added when active is false.
	/// </summary>
	static GameObject Node(Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays false keeps the new object's local position, rotation and scale as
		// they are, so any position set later is relative to the parent.
		go.transform.SetParent(parent, false);
		if (!active)
		{
			// Deactivated right after parenting and before anything is added, so no added script
			// wakes in this builder.
			go.SetActive(false);
		}
		return go;
	}

	static T Add<T>(Transform parent, string name) where T : Component
	{
		// The node is always active, but it still does not wake while any ancestor is inactive.
		return Node(parent, name).AddComponent<T>();
	}

	/// <summary>A button (with its Image) whose On Click entries are the given calls.</summary>
	static Button Btn(Transform parent, string name, params UnityAction[] onClick)
	{
		// Creates the child first, then makes it a button through the GameObject overload.
		return Btn(Node(parent, name), onClick);
	}

	static Button Btn(GameObject go, params UnityAction[] onClick)
	{
		// The Image is added before the Button so the button has a graphic to show.
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		foreach (UnityAction call in onClick)
		{
			// Listeners are added in array order, and that is the order in which they run on a
			// click.
			button.onClick.AddListener(call);
		}
		return button;
	}

	static GameObject Scroll(Transform parent, string name)
	{
		GameObject view = Node(parent, name);
		// Only a ScrollRect is added; callers hang the content under it themselves.
		view.AddComponent<ScrollRect>();
		return view;
	}

	static void Size(Transform t, float width, float height)
	{
		((RectTransform)t).sizeDelta = new Vector2(width, height);
	}

	/// <summary>A blank placeholder sprite named after what it stands for.</summary>
	static Sprite Blank(string name)
	{
		// A 1 by 1 texture with a centred pivot; only the name matters when show prints it.
		Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static void Set(object owner, string field, object value)
	{
		// If no public instance field of that name exists, GetField returns null and the call
		// throws; a value of the wrong type makes SetValue throw too.
		owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance).SetValue(owner, value);
	}

	/// <summary>
	/// One child per name under parent, each with a T, put in owner's public field of that name.
	/// </summary>
	static void Leaves<T>(Component owner, Transform parent, params string[] fields) where T : Component
	{
		foreach (string field in fields)
		{
			// For example, "txt_or" creates a child txt_or with a Text and stores it in
			// owner.txt_or.
			Set(owner, field, Add<T>(parent, field));
		}
	}
}

/// <summary>
/// Scene glue on the player panel template, not a game rule: joins the panel's name field and its
/// child "InputField" in each copy, so typing into either (or the on-screen keyboard writing into
/// the child) reaches "Text", "InputField" and "InputField/Text". It runs in Awake because a copy's
/// listeners must point at the copy's own children.
/// </summary>
public class PlayerPanelLinks : MonoBehaviour
{
	void Awake()
	{
		InputField name = GetComponent<InputField>();
		// transform.Find looks only at direct children, so the inner field must stay a child named
		// exactly "InputField".
		InputField inner = transform.Find("InputField").GetComponent<InputField>();
		name.onValueChanged.AddListener(delegate (string value)
		{
			// The equality check ends the echo: typing "Ann" in the name field sets inner to
			// "Ann", and inner's listener then sees the same text and stops.
			if (inner.text != value)
			{
				inner.text = value;
			}
		});
		// The reverse link lets keyboard text written into the inner field reach the panel's own
		// field.
		inner.onValueChanged.AddListener(delegate (string value)
		{
			if (name.text != value)
			{
				name.text = value;
			}
		});
	}
}
