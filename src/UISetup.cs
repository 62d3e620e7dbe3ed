/*
 * Runs the menus and play screen of a truth-or-dare game in Unity. Awake calls Setup, which loads
 * a translation list and the truth, dare and gages pools for the mode in GameMod, then fills the
 * Text and Image components. The player roster is the set of child panels under user_content.
 * Names are saved in the PlayerPrefs keys "player1", "player2" and so on, and the 1-based
 * PlayerPrefs key "PlayerNumber" marks whose turn it is and is read by nearly every method. During
 * play, _ChangeThruthOrDare picks an unshown prompt, _changeGag picks a gage, and updateEveryRound
 * refreshes the round label, the player texts and the pack popups, so Setup must have run before
 * any of them.
 */
using System.Collections;
using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

public class UISetup : MonoBehaviour {
    /// <summary>
    /// GameMod is cast to int in Awake, so Family, Hot and Picole become versionNo 0, 1 and 2,
    /// which index versionOptions, colorsForGames and rulesAndRate.
    /// </summary>
    public enum EnumGameMods{Family, Hot, Picole}



    public Text txt_pp;
    public Text txt_price;
    public Image img_player_finalScreen1;
    public Image img_player_finalScreen2;
    public Text txt_nameFinalScreen;
    public Text txt_descriptionFinalScreen;
    public Button btn_SharewithFriends;
    /// <summary>
    /// Awake resets both counters to 0, and updateEveryRound compares them with the player count to
    /// decide when the try-pack popup may appear.
    /// </summary>
    public int turnPerAll;
    public int turnPerPlayer;
    public GameObject image_rateUs;
    public GameObject corousel;
    /// <summary>
    /// Set from GameMod in Awake before Setup runs; every content path, colour and sprite choice is
    /// indexed by this value, so it has to stay in 0 to 2.
    /// </summary>
    [HideInInspector]
    public int versionNo;
    /// <summary>
    /// Compared with "EN" and "FR"; Setup loads the English translations for any value other than
    /// "FR", but the value is also used as a folder name in resource paths.
    /// </summary>
    public string language;
    public EnumGameMods GameMod;

    public Button btn_play;
    public Button btn_rules;
    public Button btn_rate;
    public Button btn_removeAds1Hour;
	public Image img_logo;
	public Image img_background;
	private Sprite spr_logo;
	private Sprite sprite_background;
	/// <summary>
	/// Indexed by versionNo for the rules, rate and remove-ads buttons, so it needs at least three
	/// entries.
	/// </summary>
	public Sprite[] rulesAndRate;

	// Secondary Objects
	public Text title, rules;

	public Image img_smallLogo;
	private Sprite spr_smallLogo;
	//Scene Manipulation;
	public Text txt_whoIsPlaying, txt_buttonContinue;
	public Transform user_content;
	public GameObject addPanel, userPanel;
	public Transform removePlayerPanel;

    //Scene Manipulation Play 
    public Image img_background_play;
    private Sprite spr_background_play_temp;
    public Text txt_thruth1, txt_dare1, txt_up, txt_down;
    //Text Manipulation
    private string colorForThisGame;
    [HideInInspector]
    public int round;

    //Global Variables
    private List<string> translations;
    /// <summary>
    /// thruth and dare are the prompt pools: JSON entries, then the user's file rules appended by
    /// _addPlayersRules, then any edits made by _addRemoveARule, and for the three fixed modes, any
    /// extras added by _addDemoExtraRules.
    /// </summary>
    public List<string> thruth, dare, gagesThruth, gagesDare;

    [HideInInspector]
    public int playMethod;
    public Text txt_roundNo, txt_name, txt_OnYourTurn, txt_buttonDare, txt_buttonTruth, txt_or, txt_doneWithTruthOrDare;
    /// <summary>
    /// playerName and playerScore are parallel lists rebuilt together by continueToTheNextScreen;
    /// PlayerNumber - 1 indexes playerName.
    /// </summary>
    public List<string> playerName;
    public List<int> playerScore;
    private List<Sprite> playerImage;
    private Sprite tempPlayerSprite;

    //Messages Error
    public Text txt_titleError, txt_messageError, txt_btnReloadError;

    public Text error2ButtonTitle, error2ButtonMessage, error2ButtonYes, error2ButtonNo;

    public Text txt_restorePurchases, txt_unlockVal, txt_valUnlocked, txt_playVall, txt_playAll, txt_valPack, txt_allPack,
    txt_valDescription, txt_allDescription, txt_typeOfGame;
    /// <summary>
    /// Indices into thruth and dare already shown; each list is cleared once its count reaches the
    /// size of its pool, so prompts repeat only after a full cycle.
    /// </summary>
    public List<int> truthShown;
    public List<int> daresShown;
    public GameObject popUpTryFree;
    public Text addAPlayer, txt_random, txt_nameSuccess, txt_nameFailed, txt_addRule, txt_addARule, txt_backButton1, txt_backButton2,
    txt_yourRules, txt_youHaveNotAddedAnyRules, txt_createARule, txt_chooseTheCategory, txt_writeYourRuleHere, txt_IApprove, txt_pass,
    txt_done, txt_wellPlayed, txt_tooBad, txt_watchAVideoToTry, txt_getThePack, txt_doYouWantToTryOurExtraPack, txt_extraTruthsAndDares,
    txt_newGame, truthInRules, daresInRuels, txt_backButton3, truthInRules2, daresInRules2, pointsLeft1, pointsLeft2, pointsRight1, pointsRight2;
    /// <summary>
    /// Copies of the lines read from truth.txt and dare.txt, used by _ChangeThruthOrDare to favour
    /// the user's own rules.
    /// </summary>
    public List<string> myOwnTruths, myOwnDares;

    //Subscrition
    public GameObject subscriptionBox;

	private string rulesTemp = string.Empty;
    /// <summary>
    /// Twenty hex colours indexed by PlayerNumber - 1, one per player slot. Update caps the roster
    /// at 20 player panels plus the add button, so player 20 uses colors[19].
    /// </summary>
    private string[] colors = {"30141d","141a30","301430","141a30","142a30","1f1430","301419","301414","142a30","301430",
                                            "30141d","141a30","301430","141a30","142a30","1f1430","301419","301414","142a30","301430"};
    /// <summary>
    /// Indexed by versionNo in _addTruthsAndDares: one play button text colour per mode.
    /// </summary>
    private string[] colorsForGames = { "f78822", "ad1330", "ed3955" };
    public string[] colorsForNewGame = { "1db6ea", "ae2727", "e12864", "71ab2b" };
    /// <summary>
    /// Index 1 is the value Setup compares language with to choose the French translations.
    /// </summary>
    private string[] languageOptions = { "EN", "FR" };
    /// <summary>
    /// Indexed by versionNo; gives both the JSON folder and the background sprite name, for example
    /// "JSON/EN/HOT/verites" when versionNo is 1 and language is "EN".
    /// </summary>
    private string[] versionOptions = {"FAMILY","HOT","PICOLE"};
    /// <summary>
    /// backgrounds and buttonBackgrounds hold the truth look at index 0 and the dare look at index
    /// 1.
    /// </summary>
    public Sprite[] backgrounds;
    public Sprite[] buttonBackgrounds;

	/// <summary>
	/// Overwritten by _addTruthsAndDares before Setup builds the logo sprite paths from it.
	/// </summary>
	private string version = "FAMILY";
    public Button btnNextPlayer;
    [HideInInspector]
    public GameObject tempPlayerBtn;
    /// <summary>
    /// Panel picked by _removePlayers and destroyed by _removePlayerYes, so the confirm panel must
    /// open through _removePlayers first.
    /// </summary>
    private Transform tempPlayer;
    private string nameFromKeyboard = string.Empty;
    /// <summary>
    /// Non-null from the first _OpenKeyBoard call onward; iskeyboardOpen is what gates the
    /// per-frame mirroring in Update.
    /// </summary>
    private TouchScreenKeyboard keyboard;
    private bool iskeyboardOpen = false;

    public void _showSubscriptionBox()
    {
        subscriptionBox.SetActive(true); 
    }

    /// <summary>
    /// versionNo has to be set before Setup, because Setup and _addTruthsAndDares index arrays with
    /// it.
    /// </summary>
    void Awake()
    {

        turnPerAll = 0;
        turnPerPlayer = 0;
        versionNo = (int)GameMod;
        truthShown = new List<int>();
        daresShown = new List<int>();
        Setup();
    }
    public int getPlayerCount()
    {
        return playerName.Count;
    }
    /// <summary>
    /// Adds ten random entries from a bought pack to each pool, but only when the mode matches the
    /// PlayerPrefs flag: ExtraPack2017 for modes 0 and 2, and Valentine2017 for mode 1. Otherwise
    /// both source lists stay empty and the loops do nothing. Indices come only from the first half
    /// of each source list. For a list of 40 entries, Random.Range(0, 20) gives 0 to 19, and ten
    /// distinct values are appended.
    /// </summary>
    public void _addDemoExtraRules()
    { 
        List<string> firstExtraThrutsDares = new List<string>();
        List<string> secondExtraThrutsDares = new List<string>();
        if (versionNo == 0 && PlayerPrefs.GetInt("ExtraPack2017", 0) == 1)
        {
            firstExtraThrutsDares = ReturnJSON.ReadingJSon("JSON/" + language + "/family/extra/extra_pack_verites", "extra_verites", "normal");
            secondExtraThrutsDares = ReturnJSON.ReadingJSon("JSON/" + language + "/family/extra/extra_pack_actions", "extra_actions", "normal");

        }
        if (versionNo == 1 && PlayerPrefs.GetInt("Valentine2017", 0) == 1)
        {
            firstExtraThrutsDares = ReturnJSON.ReadingJSon("JSON/" + language + "/hot/valentine/Verites_Valentine", "verites", "hot");
            secondExtraThrutsDares = ReturnJSON.ReadingJSon("JSON/" + language + "/hot/valentine/Actions_Valentine", "actions", "hot");
        }
        if (versionNo == 2 && PlayerPrefs.GetInt("ExtraPack2017", 0) == 1)
        {
            firstExtraThrutsDares = ReturnJSON.ReadingJSon("JSON/" + language + "/picole/patrick_verites", "verites", "fiesta");
            secondExtraThrutsDares = ReturnJSON.ReadingJSon("JSON/" + language + "/picole/patrick_actions", "actions", "fiesta");
        }
        List<int> usedExtra = new List<int>();
        // The inner while fills usedExtra to 10 on the first pass of this for loop, so later
        // passes find it full and add nothing.
        for (int i = 0; i < firstExtraThrutsDares.Count / 2; i++)
        {
            while (usedExtra.Count < 10)
            {
                bool isAlreadyIn = false;
                // Random.Range with int arguments excludes its upper bound, and the duplicate
                // check below rejects any index already taken.
                int extraToAddToAlist = Random.Range(0, firstExtraThrutsDares.Count / 2);
                foreach (int extraAdded in usedExtra)
                {
                    if (extraAdded == extraToAddToAlist) isAlreadyIn = true;
                }
                if (!isAlreadyIn)
                {
                    usedExtra.Add(extraToAddToAlist);
                    thruth.Add(firstExtraThrutsDares[extraToAddToAlist]);
                }
            }
           
        }
        // A fresh list lets the dare indices repeat the values drawn for truths.
        usedExtra = new List<int>();
        for (int i = 0; i < secondExtraThrutsDares.Count / 2; i++)
        {
            while (usedExtra.Count < 10)
            {
                bool isAlreadyIn = false;
                int extraToAddToAlist = Random.Range(0, secondExtraThrutsDares.Count / 2);
                foreach (int extraAdded in usedExtra)
                {
                    if (extraAdded == extraToAddToAlist) isAlreadyIn = true;
                }
                if (!isAlreadyIn)
                {
                    usedExtra.Add(extraToAddToAlist);
                    dare.Add(secondExtraThrutsDares[extraToAddToAlist]);
                }
            }

        }
    }
    /// <summary>
    /// Reads the user's own rules from dare.txt and truth.txt in persistentDataPath, one rule per
    /// line. Each line is stored in the matching myOwn list and also appended to the live pool. The
    /// myOwn lists are replaced, but dare and thruth only grow, so _addTruthsAndDares calls this
    /// right after it reloads both pools.
    /// </summary>
    public void _addPlayersRules()
    {
        myOwnDares = new List<string>();
        myOwnTruths = new List<string>();
        string filePath = Application.persistentDataPath + "/dare.txt";			//Data path
        // CreateText returns an open writer; Dispose closes it so the new empty file can be opened
        // by the StreamReader below.
        if (!File.Exists(filePath)) File.CreateText(Application.persistentDataPath + "/dare.txt").Dispose();
        StreamReader sr = new StreamReader(filePath);
        string line = sr.ReadLine();
        while (line != null)
        {
            myOwnDares.Add(line);
            dare.Add(line);
            line = sr.ReadLine();
        }

        sr.Close();
        filePath = Application.persistentDataPath + "/truth.txt";           //Data path
        if (!File.Exists(filePath)) File.CreateText(Application.persistentDataPath + "/truth.txt").Dispose();
        sr = new StreamReader(filePath);
        line = sr.ReadLine();
        while (line != null)
        {
            myOwnTruths.Add(line);
            thruth.Add(line);
            line = sr.ReadLine();
        }
        sr.Close();
    }

    /// <summary>
    /// Edits only the in-memory pools; the myOwn lists and the text files are left untouched.
    /// Deleting removes just the first entry that exactly matches tord; adding appends even when
    /// the same text is already present.
    /// </summary>
    public void _addRemoveARule(string tord, bool isDare, bool delete)
    {
        if (delete)
        {
            if (isDare)
            {
                for (int i = 0; i < dare.Count; i++)
                {
                    if (dare[i].Equals(tord))
                    {
                        dare.RemoveAt(i);
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < thruth.Count; i++)
                {
                    if (thruth[i].Equals(tord))
                    {
                        thruth.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        else
        {
            if (isDare)
            {
                dare.Add(tord);
            }
            else
            {
                thruth.Add(tord);
            }
        }
    }
    /// <summary>
    /// Sets the option tag and button colour for versionNo: 0 gives "normal", 1 gives "hot" and 2
    /// gives "fiesta". It replaces thruth and dare with the JSON lists, appends the user's rules,
    /// then loads both gages lists from the same mode folder.
    /// </summary>
    public void _addTruthsAndDares()
    {

        string option = "normal";
        if (versionNo == 0)
        {
            option = "normal";
            colorForThisGame = colorsForGames[0];
        }
        else if (versionNo == 1)
        {
            option = "hot";
            colorForThisGame = colorsForGames[1];
        }
        else if (versionNo == 2)
        {
            option = "fiesta";
            colorForThisGame = colorsForGames[2];
        }
        version = versionOptions[versionNo];
        

        thruth = ReturnJSON.ReadingJSon("JSON/" + language + "/" + versionOptions[versionNo] + "/verites", "verites", option);
        dare = ReturnJSON.ReadingJSon("JSON/" + language + "/" + versionOptions[versionNo] + "/actions", "actions", option);

        _addPlayersRules();
        gagesThruth = ReturnJSON.ReadingJSon("JSON/" + language + "/" + versionOptions[versionNo] + "/gages_verites", "gages_verites", option);
        gagesDare = ReturnJSON.ReadingJSon("JSON/" + language + "/" + versionOptions[versionNo] + "/gages_actions", "gages_actions", option);

    }

    public void Setup()
    {
        // Every fresh setup makes the first player current.
        PlayerPrefs.SetInt("PlayerNumber", 1);
        //Load JSONS for translation
        if (language.Equals(languageOptions[1]))
            translations = LanguageJSON.ReadingJSon("JSON/ALL/translations", "french", "FR");
        else translations = LanguageJSON.ReadingJSon("JSON/ALL/translations", "english", "EN");
        // Concatenating with "" turns each entry into a string; each index selects a fixed phrase
        // in the translation file.
        txt_pp.text = "" + translations[96];
        txt_price.text = "" + translations[95];
        addAPlayer.text = "" + translations[18];
        txt_random.text = "" + translations[68];
        txt_addRule.text = "" + translations[69];
        txt_addARule.text = "" + translations[70];
        txt_backButton1.text = "" + translations[72];
        txt_backButton2.text = "" + translations[72];
        txt_backButton3.text = "" + translations[72];
        txt_yourRules.text = "" + translations[73];
        txt_youHaveNotAddedAnyRules.text = "" + translations[74];
        txt_createARule.text = "" + translations[75];
        txt_chooseTheCategory.text = "" + translations[76];
        txt_writeYourRuleHere.text = "" + translations[77];
        txt_IApprove.text = "" + translations[78];
        txt_pass.text = "" + translations[79];
        txt_done.text = "" + translations[80];
        txt_wellPlayed.text = "" + translations[81];
        txt_tooBad.text = "" + translations[82];
        txt_watchAVideoToTry.text = "" + translations[83];
        txt_getThePack.text = "" + translations[84];
        txt_doYouWantToTryOurExtraPack.text = "" + translations[85];
        txt_extraTruthsAndDares.text = "" + translations[86];
        txt_newGame.text = "" + translations[91];
        truthInRules.text = "" + translations[92];
        daresInRuels.text = "" + translations[93];
        truthInRules2.text = "" + translations[92];
        daresInRules2.text = "" + translations[93];

        txt_unlockVal.text = ""+ translations[61];
        txt_valUnlocked.text = "" + translations[62];
        txt_playVall.text = "" + translations[67];
        txt_playAll.text = "" + translations[67];
        txt_valPack.text = "" + translations[63];
        txt_allPack.text = "" + translations[65];
        txt_valDescription.text = "" + translations[64];
        txt_allDescription.text = "" + translations[66];

		round = 1;

		playerName = new List<string>();
        playerImage = new List<Sprite>();
        playerScore = new List<int>();
        // New empty pools before loading, so the JSON content is not added on top of earlier
        // entries.
        thruth = new List<string>();
        dare = new List<string>();
        gagesThruth = new List<string>();
        gagesDare = new List<string>();
        // Must run before the sprite loads below, because it sets version and colorForThisGame.
        _addTruthsAndDares();

		sprite_background = Resources.Load<Sprite>("Sprites/All/background_"+ versionOptions[versionNo]);

		spr_logo = Resources.Load<Sprite>("Sprites/" + language + "/" + version + "/UI/logo");
        spr_smallLogo = Resources.Load<Sprite>("Sprites/" + language +"/"+ version +"/UI/logo_small_choose_player");
        // PlayerNumber was just set to 1, so this always loads the player1 background.
        spr_background_play_temp = Resources.Load<Sprite>("Sprites/All/players/player" + PlayerPrefs.GetInt("PlayerNumber", 1));

        addPanel.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/"+ language + "/addPlayer");
        rulesTemp = readTextFromFileResources();

        img_background.sprite = sprite_background;
		img_logo.sprite = spr_logo;
        img_smallLogo.sprite = spr_smallLogo;
        img_background_play.sprite = spr_background_play_temp;

        btn_rules.GetComponent<Image>().sprite = rulesAndRate[versionNo];
        btn_rate.GetComponent<Image>().sprite = rulesAndRate[versionNo];
        btn_removeAds1Hour.GetComponent<Image>().sprite = rulesAndRate[versionNo];

        btn_play.transform.Find("Text").GetComponent<Text>().text = ""+translations[5];
        
        title.text = "" + translations[57];
        rules.text = rulesTemp;

       btn_rules.transform.Find("txt_removeAds").GetComponent<Text>().text = "" + translations[57];
        btn_rate.transform.Find("Text").GetComponent<Text>().text = "" + translations[52];
        
        txt_whoIsPlaying.text = "" + translations[60];
        txt_buttonContinue.text = "" + translations[8];

        // Only panels named "USER" get the placeholder text and input settings; the add button
        // panel is skipped.
        List<Transform> users = new List<Transform>();
        for (int i = 0; i < user_content.childCount; i++)
        {
            if (user_content.GetChild(i).name.Equals("USER"))
                users.Add(user_content.GetChild(i));
        }
        foreach (Transform user in users)
        {
            user.transform.Find("Placeholder").GetComponent<Text>().text = "" + translations[19];
            InputField txt = user.transform.GetComponent<InputField>();
           
            
            txt.contentType = InputField.ContentType.Standard;
            // Player names are limited to 30 characters of standard ASCII-capable keyboard input.
            txt.characterLimit = 30;
            txt.inputType = InputField.InputType.Standard;
            txt.keyboardType = TouchScreenKeyboardType.ASCIICapable;
        }
     
        txt_OnYourTurn.text = "" + translations[10];
        txt_buttonDare.text = "" + translations[11];
        txt_buttonTruth.text = "" + translations[12];
        txt_or.text = "" + translations[15];
        // Fills the shared error panel with the no-internet texts as its default content.
        updateErrorPanel("internet");
        txt_doneWithTruthOrDare.text = "" + translations[27];

        removePlayerPanel.GetChild(0).Find("error_title").GetComponent<Text>().text = "" + translations[28];
        // The message is a translated prefix plus a literal English ending; _removePlayers later
        // puts the player's name in that ending.
        removePlayerPanel.GetChild(0).Find("error_message").GetComponent<Text>().text = "" + translations[29] + " this person ?";
        removePlayerPanel.GetChild(0).Find("btn_no").Find("txt_dont_delete_player").GetComponent<Text>().text = "" + translations[31];
        removePlayerPanel.GetChild(0).Find("btn_yes").Find("txt_delete_player").GetComponent<Text>().text = "" + translations[30];
		btn_SharewithFriends.transform.Find("Text").GetComponent<Text>().text = "" + translations[56];

		//Changes the Button play's text color
		btn_play.transform.Find("Text").GetComponent<Text>().color = hexToColor(colorForThisGame);
        error2ButtonTitle.text = "" + translations[50];
        error2ButtonMessage.text = "" + translations[51];
        error2ButtonYes.text = "" + translations[30];
        error2ButtonNo.text = "" + translations[31];
        txt_restorePurchases.text = "" + translations[59];
    }
    /// <summary>
    /// Shows one prompt for the current player, a truth when playMethod is 0 and a dare otherwise.
    /// Three cases are tried in order. First, with a one-in-three chance (Random.Range(0, 3) == 2),
    /// when an unshown own rule exists and TryCategory is 0, it redraws until it lands on one of
    /// the user's rules. Second, when TryCategory is 1 and Position is below 110, it takes pool
    /// index Position and then increments the key. Third, it draws a random unshown index.
    /// </summary>
    public void _ChangeThruthOrDare()
    {
        int temp;
        if (playMethod == 0)
        {
            //truth and Dare Manipulation

            if (truthShown.Count >= thruth.Count)
            {
                truthShown = new List<int>();
            }
            temp = Random.Range(0, thruth.Count);
            bool found = false;
            // found becomes true if any own truth still sits at an index not shown yet, so the
            // redraw loop below has a target it can reach.
            foreach (string thr in myOwnTruths)
            {
                for (int i = 0; i < thruth.Count; i++)
                {
                    if (thruth[i].Equals(thr) && !truthShown.Contains(i))
                    {
                        found = true;
                    }
                }
                
            }
            // The try-pack case reads Position from 100 upward, so with a default start it serves
            // pool indices 100 to 109, one per call, for at most ten prompts. It does not check
            // truthShown.
            if(Random.Range(0, 3) == 2 && found && PlayerPrefs.GetInt("TryCategory",0)== 0)
            {
                //Show one from your own rules
                
                while (truthShown.Contains(temp) || !myOwnTruths.Contains(thruth[temp]))
                {
                    temp = Random.Range(0, thruth.Count);
                }
            }
            else if (PlayerPrefs.GetInt("TryCategory", 0) == 1 && PlayerPrefs.GetInt("Position", 100) <110)
            {
                print("Extra pack");
                temp = PlayerPrefs.GetInt("Position", 100);

                PlayerPrefs.SetInt("Position", PlayerPrefs.GetInt("Position", 100) + 1);
            }
            else
            {
                while (truthShown.Contains(temp))
                {
                    temp = Random.Range(0, thruth.Count);
                }
            }
            truthShown.Add(temp);
            // PlayerNumber is 1-based; for example, PlayerNumber 3 reads playerName[2].
            txt_nameFinalScreen.text= "<b>"+playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1] + "</b> " + translations[53];
            txt_nameSuccess.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            txt_nameFailed.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            txt_up.text = "" + thruth[temp];
            txt_down.text = "" + translations[42];
            // Index 0 of backgrounds and buttonBackgrounds is the truth look; the dare branch uses
            // index 1.
            img_background_play.sprite = backgrounds[0];

            btnNextPlayer.GetComponent<Image>().sprite = buttonBackgrounds[0];
        }
        else
        {
            // Same three selection cases as the truth branch, working on dare, myOwnDares and
            // daresShown.
            if (daresShown.Count >= dare.Count)
            {
                daresShown = new List<int>();
            }
            temp = Random.Range(0, dare.Count);
            bool found = false;
            foreach (string dar in myOwnDares)
            {
                for (int i = 0; i < dare.Count; i++)
                {
                    if (dare[i].Equals(dar) && !daresShown.Contains(i))
                    {
                        found = true;
                    }
                }
                       
            }
            if (Random.Range(0, 3) == 2 && found && PlayerPrefs.GetInt("TryCategory", 0) == 0)
            {
                //Show one from your own rules

                while (daresShown.Contains(temp) || !myOwnDares.Contains(dare[temp]))
                {
                    temp = Random.Range(0, dare.Count);
                }
            }
            else if(PlayerPrefs.GetInt("TryCategory",0) == 1 && PlayerPrefs.GetInt("Position",100) <110 )
            {
	            temp = PlayerPrefs.GetInt("Position",100);
	            PlayerPrefs.SetInt("Position",PlayerPrefs.GetInt("Position",100) + 1);
	
            }
            else
            {
	            while (daresShown.Contains(temp))
	            {
	                temp = Random.Range(0, dare.Count);
	            }
            }
			daresShown.Add(temp);
            txt_nameFinalScreen.text = "<b>" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1] + "</b> " + translations[54];
            txt_nameSuccess.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            txt_nameFailed.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            txt_up.text = "" + dare[temp];
            txt_down.text = "" + translations[42];
            img_background_play.sprite = backgrounds[1];
            btnNextPlayer.GetComponent<Image>().sprite = buttonBackgrounds[1];
        }
        // The final screen repeats the prompt text that was just placed in txt_up.
        txt_descriptionFinalScreen.text = txt_up.text;
print(turnPerPlayer);
		
    }
    /// <summary>
    /// Picks a random gage for the current player, from gagesThruth after a truth and from
    /// gagesDare after a dare. It puts the gage in txt_down and also copies it to the final screen
    /// description. The player's colour comes from colors by PlayerNumber - 1, so player numbers
    /// above 20 have no colour entry.
    /// </summary>
    public void _changeGag()
    {
        if (playMethod == 0)
        {
            int temp = Random.Range(0, thruth.Count);
            txt_nameFinalScreen.text =  "<b>" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1] + "</b> " + translations[55];
            txt_nameSuccess.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            txt_nameFailed.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];

            Color color = hexToColor(colors[PlayerPrefs.GetInt("PlayerNumber", 1) - 1]);
            txt_addRule.color = color;
            txt_down.text = "" + gagesThruth[Random.Range(0, gagesThruth.Count)];
        }
        else
        {
            txt_nameFinalScreen.text = "<b>" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1] + "</b> " + translations[55];
            txt_nameSuccess.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            txt_nameFailed.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
            Color color = hexToColor(colors[PlayerPrefs.GetInt("PlayerNumber", 1) - 1]);
            txt_addRule.color = color;
            txt_down.text = "" + gagesDare[Random.Range(0, gagesDare.Count)];
        }
        txt_descriptionFinalScreen.text = txt_down.text;
    }

    /// <summary>
    /// Loads the TextAsset "rules_" + language from Resources and rebuilds it line by line, adding
    /// "\n" after every line, the last one included. If the asset is missing, it logs a message and
    /// returns an empty string, which Setup then shows as the rules text.
    /// </summary>
    private string readTextFromFileResources()
	{ 
			string text = string.Empty;
		try
		{
				TextAsset rulesAsset = Resources.Load<TextAsset>("rules_" + language);
			if (rulesAsset != null)
			{
			using (StreamReader sr = new StreamReader(new MemoryStream(rulesAsset.bytes)))
			{
				while (!sr.EndOfStream)
				{
				text += sr.ReadLine();
				text += "\n";
				}
			}
			}
			else
			{
				Debug.Log("Element is null.");
			}
		}
			catch (FileNotFoundException e)
		{
			Debug.Log(e.Message);
			Debug.Log("Something went form when reading the file");
		}

		return text;
	}
   
    /// <summary>
    /// Reads a whole file with the system default encoding. A FileNotFoundException is logged and
    /// gives an empty string; other IO exceptions are not caught.
    /// </summary>
    private string readTextFromFile(string filename)
    {
        string text = string.Empty;
        try
        {
            StreamReader sr = new StreamReader(filename, Encoding.Default);

            using (sr)
            {
                
                
                text = sr.ReadToEnd();

            }
            sr.Close();

        }
        catch (FileNotFoundException e)
        {
            Debug.Log(e.Message);
            Debug.Log("Something went form when reading the file");
        }
        return text;
    }
   
    /// <summary>
    /// Expects "RRGGBB" or "RRGGBBAA" with no '#'. For example, "f78822" gives r = 247, g = 136 and
    /// b = 34, with alpha 255. A string shorter than six characters makes Substring throw, and
    /// characters that are not hex make byte.Parse throw.
    /// </summary>
    public Color hexToColor(string hex)
    {

        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = 255; // assume fully visible unless specified in hex
        if (hex.Length == 8) a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Stores the current turn count so updateEveryRound, which requires ShownPopUp to be less than
    /// turnPerPlayer, does not show the popup again on the same turn.
    /// </summary>
    public void _hideTryFreePopUp()
    {
        PlayerPrefs.SetInt("ShownPopUp", turnPerPlayer);
        popUpTryFree.SetActive(false);
    }
    /// <summary>
    /// Refreshes the play screen at the start of each turn. If neither pack flag is set, it may
    /// first show the try-pack popup. After that it writes the round ordinal, the current player's
    /// background, name and colour, and the gage button label. It reads playerName at PlayerNumber
    /// - 1, so a roster must exist first.
    /// </summary>
    public void updateEveryRound()
    {
        
		if(PlayerPrefs.GetInt("ExtraPack2017",0) == 1||PlayerPrefs.GetInt("Valentine2017",0) == 1)
		{

		}
		else
		{
	        // First popup: only when turnPerAll is 4, turnPerPlayer is a multiple of the player
	        // count, the device is online, a rewarded ad is ready and the popup is not already
	        // open. It then appears only if a later turn than the last recorded one has been
	        // reached.
	        if (turnPerAll == 4 && (turnPerPlayer) % playerName.Count == 0 && Application.internetReachability != NetworkReachability.NotReachable && Enhance.IsRewardedAdReady("NEUTRAL") && !popUpTryFree.activeInHierarchy)//Succes Ad
	        {
	            txt_doYouWantToTryOurExtraPack.text = "" + translations[85];
	            txt_extraTruthsAndDares.text = "" + translations[86];
	            if (PlayerPrefs.GetInt("ShownPopUp", 0) < turnPerPlayer)
	            {
	                PlayerPrefs.SetInt("ShownPopUp", turnPerPlayer);
	                popUpTryFree.transform.Find("img_middle").Find("btn_try").gameObject.SetActive(true);
	                popUpTryFree.SetActive(true);
	                StartCoroutine(LeaderboardRules.instance._doScale(popUpTryFree.GetComponent<RectTransform>(), new Vector3(1.1f, 1.1f, 1.1f), .3f));
	            }
	        }
	        // Second popup, with the try button hidden: it fires at a fixed turn of 4 × players +
	        // 10, for example turn 22 with three players. It needs TryCategory to be non-zero and
	        // resets TryCategory to 0, which turns off the Position-based prompts in
	        // _ChangeThruthOrDare.
	        if ((turnPerPlayer == (4 * playerName.Count +10)) && Application.internetReachability != NetworkReachability.NotReachable && !popUpTryFree.activeInHierarchy)//Succes Ad
	        {
	            txt_doYouWantToTryOurExtraPack.text = "" + translations[90];
	            txt_extraTruthsAndDares.text = "" + translations[86];
	            if (PlayerPrefs.GetInt("TryCategory", 0) != 0 && PlayerPrefs.GetInt("ShownPopUp", 0) < turnPerPlayer)
	            {
	                PlayerPrefs.SetInt("TryCategory", 0);
	                PlayerPrefs.SetInt("ShownPopUp", turnPerPlayer);
	                popUpTryFree.transform.Find("img_middle").Find("btn_try").gameObject.SetActive(false);
	                popUpTryFree.SetActive(true);
	                StartCoroutine(LeaderboardRules.instance._doScale(popUpTryFree.GetComponent<RectTransform>(), new Vector3(1.1f, 1.1f, 1.1f), .3f));
	            }
	        }
		}
        if (round == 2 && (turnPerPlayer) % playerName.Count == 0 && PlayerPrefs.GetInt("NeverRate", 0) == 0 && !popUpTryFree.activeInHierarchy)
        {
        }
        if (language.Equals("EN"))
        {
            // English ordinals: rounds 5 to 19 always take index 41, which covers 11, 12 and 13.
            // Outside that range, the last digit chooses the suffix: 1 takes index 13, 2 takes 14,
            // 3 takes 40 and any other digit takes 41. So round 21 takes 13, round 12 takes 41 and
            // round 3 takes 40.
            if (round > 4 && round < 20)
            {
                txt_roundNo.text = round + translations[41];
            }
            else if (int.Parse(round.ToString().Substring(round.ToString().Length - 1, 1)) == 1)
            {
                txt_roundNo.text = round + translations[13];

            }
            else if (int.Parse(round.ToString().Substring(round.ToString().Length - 1, 1)) == 2)
            {
                txt_roundNo.text = round + translations[14];
            }
            else if (int.Parse(round.ToString().Substring(round.ToString().Length - 1, 1)) == 3)
            {
                txt_roundNo.text = round + translations[40];
            }
            else
            {
                txt_roundNo.text = round + translations[41];
            }
        }
        else
        {
            // French needs only two forms: index 13 for round 1 and index 14 for every later
            // round.
            if (round == 1)
            {
                txt_roundNo.text = round + translations[13];
            }
            else
            {
                txt_roundNo.text = round + translations[14];
            }
        }

        // Sprites are named player1, player2 and so on after the 1-based PlayerNumber, so this
        // must match a sprite in Resources.
        spr_background_play_temp = Resources.Load<Sprite>("Sprites/All/players/player" + PlayerPrefs.GetInt("PlayerNumber", 1));
        img_background_play.sprite = spr_background_play_temp;
        txt_name.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber") - 1];
        txt_nameSuccess.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];
        txt_nameFailed.text = "" + playerName[PlayerPrefs.GetInt("PlayerNumber", 1) - 1];

        Color color = hexToColor(colors[PlayerPrefs.GetInt("PlayerNumber", 1) - 1]);
        txt_addRule.color = color;
        img_logo.sprite = spr_logo;
        img_background_play.sprite = spr_background_play_temp;
        txt_down.transform.parent.Find("btn_gage").Find("Text").GetComponent<Text>().text = "" + translations[42];
    }
    /// <summary>
    /// Turns an error key into three translated strings for the title, message and button of the
    /// shared error panel. Any key not listed gets the generic texts at indices 38, 37 and 23.
    /// </summary>
    public void updateErrorPanel(string error)
    {

        if (error.Equals("player"))
        {
            txt_titleError.text = "" + translations[22];
            txt_messageError.text = "" + translations[26];
            txt_btnReloadError.text = "" + translations[24];
        }
        else if (error.Equals("internet"))
        {
            txt_titleError.text = "" + translations[21];
            txt_messageError.text = "" + translations[25];
            txt_btnReloadError.text = "" + translations[23];
        }
        else if (error.Equals("sprite"))
        {
            txt_titleError.text = "" + translations[38];
            txt_messageError.text = "" + translations[36];
            txt_btnReloadError.text = "" + translations[23];
        }
        else if (error.Equals("name"))
        {
            txt_titleError.text = "" + translations[38];
            txt_messageError.text = "" + translations[32];
            txt_btnReloadError.text = "" + translations[23];
        }
        else if (error.Equals("video"))
        {
            txt_titleError.text = "" + translations[81];
            txt_messageError.text = "" + translations[87];
            txt_btnReloadError.text = "" + translations[72];
        }
        else if (error.Equals("onlythree"))
        {
            txt_titleError.text = "" + translations[82];
            txt_messageError.text = "" + translations[88];
            txt_btnReloadError.text = "" + translations[72];
        }
        else if (error.Equals("alreadyAdded"))
        {
            txt_titleError.text = "" + translations[38];
            txt_messageError.text = "" + translations[94];
            txt_btnReloadError.text = "" + translations[72];
        }
        else
        {
            txt_titleError.text = "" + translations[38];
            txt_messageError.text = "" + translations[37];
            txt_btnReloadError.text = "" + translations[23];
        }
    }
    public void _addPlayer()
    {
        StartCoroutine(startPlayerEnum());
    }
    /// <summary>
    /// Adds one player panel to user_content. The default label is the smallest "Player n" (or
    /// "Joueur n" in French) not already used by a panel's Text child. For example, with "Player 1"
    /// and "Player 3" present, it picks "Player 2". The coroutine needs a child named "ADDUser",
    /// which it moves back to the end once the new panel is shown.
    /// </summary>
    IEnumerator startPlayerEnum()
    {
        //FIRST CLONE PLAYER!
        GameObject addButton = null;
        List<GameObject> users = new List<GameObject>();
        for (int i = 0; i < user_content.childCount; i++)
        {
            if (!(user_content.GetChild(i).name.Equals("ADDUser")))
            {
                users.Add(user_content.GetChild(i).gameObject);
            }
            else
            {
                addButton = user_content.GetChild(i).gameObject;
            }
        }
        List<string> names = new List<string>();
        for (int i = 0; i < users.Count; i++)
        {
            names.Add(users[i].transform.Find("Text").GetComponent<Text>().text);
        }
        bool found = false;
        int nPlayer = 1;
        while (found == false)
        {
            if (language.Equals("FR"))
            {
                if (names.Contains("Joueur " + nPlayer))
                {
                    nPlayer++;
                }
                else
                {
                    found = true;
                }
            }
            else
            {
                if (names.Contains("Player " + nPlayer))
                {
                    nPlayer++;
                }
                else
                {
                    found = true;
                }
            }

        }
        // Clones the userPanel template, and renames it "USER" so Setup, continueToTheNextScreen
        // and _removePlayerYes count it as a player panel.
        GameObject tempUserPanel = Instantiate(userPanel, transform.position, Quaternion.identity);
        tempUserPanel.name = "USER";
        
        if (language.Equals("FR"))
        {
            tempUserPanel.transform.Find("Text").GetComponent<Text>().text = "Joueur " + nPlayer;
        }
        else
        {
            tempUserPanel.transform.Find("Text").GetComponent<Text>().text = "Player " + nPlayer;
        }
        addPanel.GetComponent<Button>().interactable = false;
        tempUserPanel.transform.SetParent(user_content);
        // SetParent keeps the world scale by default, so the local scale is set back to one to
        // match the other panels.
        tempUserPanel.GetComponent<RectTransform>().localScale = Vector3.one;
        addPanel.GetComponent<Button>().interactable = true;
        // The panel stays inactive for 0.05 s after being parented, and is only activated after
        // this wait.
        yield return new WaitForSeconds(.05f);
        tempUserPanel.SetActive(true);
        addButton.transform.SetAsLastSibling();
        users = new List<GameObject>();
        for (int i = 0; i < user_content.childCount; i++)
        {
            if (!(user_content.GetChild(i).name.Equals("ADDUser")))
            {
                users.Add(user_content.GetChild(i).gameObject);
            }
        }
        // The new panel is the last non-add child; if a name was saved earlier under the key for
        // this position, for example "player4" for the fourth panel, that name replaces the
        // default label.
        if (!PlayerPrefs.GetString("player" + users.Count, string.Empty).Equals(string.Empty))
        {
            users[users.Count - 1].transform.Find("Text").GetComponent<Text>().text = PlayerPrefs.GetString("player" + users.Count, string.Empty);
        }
    // Saves every panel label, the new one included, so the PlayerPrefs slots follow the current
    // child order.
    _saveNames();
    }
    /// <summary>
    /// Writes each non-add panel's label into "player1" up to "playerN" in child order. Keys above
    /// N keep their old values, which startPlayerEnum may bring back when a panel is added at that
    /// position.
    /// </summary>
    public void _saveNames()
    {
        
        List<GameObject> users = new List<GameObject>();
        for (int i = 0; i < user_content.childCount; i++)
        {
            if (!(user_content.GetChild(i).name.Equals("ADDUser")))
            {
                users.Add(user_content.GetChild(i).gameObject);
            }
        }
        List<string> names = new List<string>();
        for (int i = 0; i < users.Count; i++)
        {
            names.Add(users[i].transform.Find("Text").GetComponent<Text>().text);
        }
			for (int i = 0; i < names.Count; i++)
			{
				PlayerPrefs.SetString("player" + (i + 1), names[i]);
			
        }
		
    }
    /// <summary>
    /// Rebuilds playerName and playerScore from the "USER" panels and resets the popup state in
    /// PlayerPrefs. A blank name becomes the smallest "Player n" not typed in any InputField; that
    /// label is written into the first empty field and also added to playerName. Because that field
    /// is then filled, the next blank panel gets the next number. Returns 0 when at least one
    /// player exists and 1 when there are none.
    /// </summary>
    public int continueToTheNextScreen()
     {
		int returnable= 0;
        playerName = new List<string>();
        playerImage = new List<Sprite>();
        playerScore = new List<int>();
        PlayerPrefs.SetInt("ShownPopUp", 0);
        PlayerPrefs.SetInt("TryCategory",0);
		List<Transform> users = new List<Transform>();
		for (int i = 0; i < user_content.childCount; i++)
		{
			if (user_content.GetChild(i).name.Equals("USER"))
				users.Add(user_content.GetChild(i));
		}
        int userNumber = 0;
        foreach (Transform user in users)
        {
            userNumber++;
            string trimmedName = user.Find("Text").GetComponent<Text>().text;
            trimmedName = trimmedName.Trim();
            if (!trimmedName.Equals(string.Empty))
            {
                // The emptiness check uses the trimmed name, but the name stored is the original
                // text, spaces included.
                playerName.Add(user.Find("Text").GetComponent<Text>().text);
                playerScore.Add(0);
            }
            else
            {
              
                List<GameObject> panels = new List<GameObject>();
                for (int i = 0; i < user_content.childCount; i++)
                {
                    if (!(user_content.GetChild(i).name.Equals("ADDUser")))
                    {
                        panels.Add(user_content.GetChild(i).gameObject);
                    }
                }
                List<string> typedNames = new List<string>();
                for (int i = 0; i < panels.Count; i++)
                {
                    typedNames.Add(panels[i].transform.Find("InputField").GetComponent<InputField>().text);
                }
                bool found = false;
                int nPlayer = 1;
                while (found == false)
                {
                
                    if (typedNames.Contains("Player " + nPlayer))
                    {
                        nPlayer++;
                    }
                    else
                    {
                        found = true;
                    }

                }
            bool first = false;
            for( int i =0; i< user_content.childCount;i++)
            {
                if (!(user_content.GetChild(i).name.Equals("ADDUser")))
                {
                    string fieldText = user_content.GetChild(i).Find("InputField").GetComponent<InputField>().text;
                    fieldText = fieldText.Trim();
                    if (first == false)
                    {
                        if (fieldText.Equals(string.Empty))
                        {
                            first = true;
							user_content.GetChild(i).Find("InputField").GetComponent<InputField>().text = "Player "+ nPlayer;
							 // playerImage only gets entries here, for blank names, using the
							 // sprite for that panel's position.
							 playerImage.Add(Resources.Load<Sprite>("Sprites/All/players/player" + userNumber));
                        }


                    }
                }
            }
                playerName.Add("Player " + nPlayer);
                playerScore.Add(0);
            }
        }
        if (playerName.Count >= 1)
        {
                returnable = 0;
        }
        else
        {
        
                returnable = 1;
        }
		// Keeps PlayerNumber within 1 to playerName.Count; with no players, every stored value is
		// out of range and is reset to 1.
		if(PlayerPrefs.GetInt("PlayerNumber",1) <1 ||PlayerPrefs.GetInt("PlayerNumber",1) > playerName.Count)
		{
			PlayerPrefs.SetInt("PlayerNumber",1);
		}
	
        return returnable;
    }
	/// <summary>
	/// The clicked button's parent is the panel to remove. The panel is remembered in tempPlayer,
	/// its name (or "this person" if blank) goes into the prompt, and the confirm panel is opened.
	/// </summary>
	public void _removePlayers()
	{
		 tempPlayer = EventSystem.current.currentSelectedGameObject.transform.parent;
		if (!tempPlayer.Find("Text").GetComponent<Text>().text.Trim().Equals(string.Empty))
			{
				removePlayerPanel.GetChild(0).Find("error_message").GetComponent<Text>().text = "" + translations[29] + " " + tempPlayer.Find("Text").GetComponent<Text>().text + " ?";

			}
			else
			{
				removePlayerPanel.GetChild(0).Find("error_message").GetComponent<Text>().text = "" + translations[29] + " this person ?";

			}
		if (!removePlayerPanel.gameObject.activeInHierarchy)
			{
				removePlayerPanel.gameObject.SetActive(true);
			
			}
		
		
	}
    /// <summary>
    /// Hides the confirm panel and destroys the chosen panel. If a roster exists, it then updates
    /// PlayerNumber so the same player stays current, or so the next one takes over if the current
    /// player was removed. Only PlayerNumber changes here; playerName is rebuilt later by
    /// continueToTheNextScreen.
    /// </summary>
    public void _removePlayerYes()
    {
        if (removePlayerPanel.gameObject.activeInHierarchy)
        {
            removePlayerPanel.gameObject.SetActive(false);
        }
        Destroy(tempPlayer.gameObject);
		if(playerName.Count!= 0 )
		{
			List<string> names = new List<string>();
			List<Sprite> playerImages = new List<Sprite>();
			List<Transform> users = new List<Transform>();
			 for (int i = 0; i < user_content.childCount; i++)
                {
						// Destroy runs at the end of the frame, so the removed panel is still a child
						// and is left out here.
						if (user_content.GetChild(i).name.Equals("USER") && user_content.GetChild(i) != tempPlayer)
						{
                        users.Add(user_content.GetChild(i));
						}
                }
                
			foreach (Transform user in users)
			 {
				// Names are read from the InputField's Text child; blank ones are skipped, so
				// names holds only named panels.
				string trimmedName = user.Find("InputField").Find("Text").GetComponent<Text>().text;
				trimmedName = trimmedName.Trim();
				if (!trimmedName.Equals(string.Empty))
				{
					names.Add(user.Find("InputField").Find("Text").GetComponent<Text>().text);
					playerImages.Add(user.transform.Find("user_picture").GetComponent<Image>().sprite);
					
				}
				}
				 bool found = false;
					// Searches forward from the current player for the first name still present
					// and stores its 1-based position among the remaining names. For example, with
					// players A, B and C, B current, and A removed, names is B and C, B is found
					// at 0, and PlayerNumber becomes 1. If B is removed instead, C is found at 1
					// and PlayerNumber becomes 2.
					for (int i = PlayerPrefs.GetInt("PlayerNumber", 1) - 1; i < playerName.Count; i++)
					{
						for (int i2 = 0; i2 < names.Count; i2++)
						{
						  if (found == false&&playerName[i].Equals(names[i2]))
							{
								found = true;
								if (i2 + 1 <= names.Count)
								{
									PlayerPrefs.SetInt("PlayerNumber", (i2 + 1));
								}
								else
								{
									PlayerPrefs.SetInt("PlayerNumber", 1);
								}
							}
						}
					}
					// Wraps around to the players before the current one; once found is true, both
					// loops stop changing anything.
					for (int i = 0; i < PlayerPrefs.GetInt("PlayerNumber", 1) - 1; i++)
					{
						for (int i2 = 0; i2 < names.Count; i2++)
						{
							if (found == false && playerName[i].Equals(names[i2]))
							{
								found = true;
								if (i2 + 1 <= names.Count)
								{
									PlayerPrefs.SetInt("PlayerNumber", (i2 + 1));
								}
								else
								{
									PlayerPrefs.SetInt("PlayerNumber", 1);
								}
							}
						}
					}
					// Falls back to the first player when no remaining name matches the old
					// roster.
					if (found == false || PlayerPrefs.GetInt("PlayerNumber") < 1)
					{
						PlayerPrefs.SetInt("PlayerNumber", 1);
					}
		}
	}
	/// <summary>
	/// Closes the confirm panel without removing anything; tempPlayer keeps the last chosen panel.
	/// </summary>
	public void _removePlayerNo(){
          if (removePlayerPanel.gameObject.activeInHierarchy)
        {
            removePlayerPanel.gameObject.SetActive(false);
        }
}
	/// <summary>
	/// Switches the header label only after a roster has been built by continueToTheNextScreen.
	/// </summary>
	public void _changeTextToAddRemove(){
if(playerName.Count> 0){
        txt_whoIsPlaying.text = "" + translations[39];
}
	}
    /// <summary>
    /// Uses the same translation index as the truth button label; _changeGameModeD below uses the
    /// dare button index.
    /// </summary>
    public void _changeGameModeT()
    {
        txt_typeOfGame.text = ""+translations[12];
    }
    public void _changeGameModeD()
    {
        txt_typeOfGame.text = "" + translations[11];
    }

    private void Update()
    {
        // 21 children means 20 player panels plus the add button, so the add button is hidden at
        // that count. Transform.Find also finds inactive children, which lets the next check turn
        // the button back on once a panel is removed.
        if (user_content.childCount >= 21 && user_content.transform.Find("ADDUser").gameObject.activeInHierarchy)
        {
            user_content.transform.Find("ADDUser").gameObject.SetActive(false);
        }
        if (user_content.childCount < 21 && user_content.transform.Find("ADDUser").gameObject.activeInHierarchy == false)
        {
            user_content.transform.Find("ADDUser").gameObject.SetActive(true);
        }
        // While iskeyboardOpen is set, the InputField next to the button that opened the keyboard
        // shows the keyboard text each frame. When the keyboard reports done, the mirroring stops,
        // but the keyboard reference is kept.
        if (keyboard != null)
        {
            if (iskeyboardOpen)
            {
                nameFromKeyboard = keyboard.text;
                tempPlayerBtn.transform.parent.Find("InputField").GetComponent<InputField>().text = nameFromKeyboard;
            }
            if (keyboard.done)
            {
                iskeyboardOpen = false;
            }

        }
    }

    /// <summary>
    /// Walks the children of user_content and prints each player's name in panel order. The add
    /// button step lowers i by one and the shared increment raises it again, so i counts only
    /// player panels. Nothing is printed or counted while playerName is empty.
    /// </summary>
    public void _setPictureAndName()
    {
       
        int i = 0;
        for (int x = 0; x < user_content.childCount; x++)
        {
            if (user_content.GetChild(x).name.Equals("ADDUser"))
            {
                i--;
            }
            if (playerName.Count > 0)
            {
                if (!user_content.GetChild(x).name.Equals("ADDUser"))
                {
                    print(playerName[i]);
                }
                i++;
            }
        } 
    }

    /// <summary>
    /// Opens only when no keyboard is already open, seeded with the text currently shown in the
    /// InputField next to the pressed button. Setting iskeyboardOpen starts the per-frame copying
    /// in Update.
    /// </summary>
    public void _OpenKeyBoard()
    {
        if (iskeyboardOpen == false)
        {
            tempPlayerBtn = EventSystem.current.currentSelectedGameObject;
            nameFromKeyboard = "";
            keyboard = TouchScreenKeyboard.Open( ""+tempPlayerBtn.transform.parent.Find("InputField").Find("Text").GetComponent<Text>().text, TouchScreenKeyboardType.ASCIICapable);
            iskeyboardOpen = true;
        }
    }
}
