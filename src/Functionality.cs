/*
 * Drives the game's screen flow and turn loop by switching panels, toggling pop-ups and starting
 * the coroutines that animate the play panel. Truth and dare lists live on a UISetup component on
 * the same GameObject, fetched in Start, and are filled from JSON packs through ReturnJSON when
 * PlayerPrefs pack flags are set. Turn order, the interstitial counter and the ad-free timer are
 * kept in PlayerPrefs (PlayerNumber, ShowInt, initialTime), so they persist across scenes. After
 * player selection, _ShowFirstPlay opens the play panel, the truth, dare and random buttons start
 * a round, and _showFinishPanel passes the turn to the next player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Functionality : MonoBehaviour {

	/// <summary>
	/// Screen panels; the show methods switch them on and off as a group, so adding a panel means
	/// updating each of those methods.
	/// </summary>
	public GameObject _Home;
	public GameObject _Rules;
	public GameObject _ChoosePlayer;
	public GameObject _Play;
	public GameObject _Finish;
	public GameObject _ValentinePopUp;
	public GameObject _PopUpError;
	public GameObject _PopUpError2Buttons;

	private UISetup uiSetup;

	/// <summary>
	/// Gag state: 0 means no gag shown, 1 means the gag animation has started, and 2 exists only
	/// briefly inside _showGag before it falls back to 0.
	/// </summary>
	private int gagStep = 0;

	public GameObject _panelDone;
	public GameObject _panelNotDone;

	public Button tButton;
	public Button dButton;
	public Button rButton;

	public Button doneButton1;
	public Button doneButton2;

	/// <summary>
	/// Set when the truth or dare button fires, so a second button tapped within the same short
	/// window cancels the round instead of starting another.
	/// </summary>
	private bool pressedT = false;
	private bool pressedD = false;

	private float timer;
	public Text times;

	public void _allowAds()
	{
		PlayerPrefs.SetInt ("CanShowAd", 1);
	}

	private void Start()
	{
		// Restarts the interstitial counter that _roundPlay increments, so the ad count begins
		// again whenever this component starts.
		PlayerPrefs.SetInt ("ShowInt", 0);
		gagStep = 0;

		// Every other method dereferences uiSetup, so none of them works before Start has run.
		uiSetup = GetComponent<UISetup> ();
	}

	public void _ShowHideValentinePopUp()
	{
		// Show or Hide the Valentine popUp
		if (_ValentinePopUp.activeInHierarchy)
		{
			_ValentinePopUp.SetActive (false);
		}
		else
		{
			_ValentinePopUp.SetActive (true);
		}
	}



	/// <summary>
	/// ToD Buttons
	/// </summary>

	public void _skipTorD()
	{
		// PlayerNumber is 1-based and playerScore is 0-based, hence the -1; skipping costs 2
		// points, clamped at 0, so a score of 1 becomes 0, not -1.
		uiSetup.playerScore [PlayerPrefs.GetInt ("PlayerNumber", 1) - 1] -= 2;

		if (uiSetup.playerScore [PlayerPrefs.GetInt ("PlayerNumber", 1) - 1] < 0)
		{
			uiSetup.playerScore [PlayerPrefs.GetInt ("PlayerNumber", 1) - 1] = 0;
		}

		_panelNotDone.SetActive (true);
	}

	public void _doneTOrD()
	{
		// Completing a truth or dare adds 5 with no upper clamp; for example, a score of 3 becomes
		// 8.
		uiSetup.playerScore [PlayerPrefs.GetInt ("PlayerNumber", 1) - 1] += 5;
		_panelDone.SetActive (true);
	}



	/// <summary>
	/// Valentine Pack Code
	/// </summary>

	/// <summary>
	/// Choose JSOn version to play with
	/// </summary>
	public void _chooseJsonVal()
	{
		// Replaces both lists with only the Valentine entries. The entries are copied into new
		// lists, so later edits to uiSetup's lists do not change the list ReturnJSON handed back.
		List<string> thru = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/hot/valentine/Verites_Valentine", "verites", "hot");
		List<string> dare = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/hot/valentine/Actions_Valentine", "actions", "hot");

		uiSetup.thruth = new List<string>();
		uiSetup.dare = new List<string> ();

		foreach (string t in thru)
		{
			uiSetup.thruth.Add (t);
		}

		foreach (string d in dare)
		{
			uiSetup.dare.Add (d);
		}
	}

	public void _chooseJsonAll()
	{
		// Only the hot version (versionNo 1) with the Valentine purchase flag merges the Valentine
		// entries into the current lists. Contains skips duplicates, so repeated calls leave the
		// lists unchanged.
		if (uiSetup.versionNo == 1 && PlayerPrefs.GetInt("Valentine2017", 0) == 1)
		{
			List<string> thru = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/hot/valentine/Verites_Valentine", "verites", "hot");
		
			foreach (string t in thru)
			{
				if (!uiSetup.thruth.Contains(t))
					uiSetup.thruth.Add (t);
			}

			List<string> dare = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/hot/valentine/Actions_Valentine", "actions", "hot");
		
			foreach (string d in dare)
			{
				if (!uiSetup.dare.Contains(d))
					uiSetup.dare.Add (d);
			}
		}
	}

	/// <summary>
	/// The family version (0) and the fiesta version (2) each merge their own extra files when
	/// ExtraPack2017 is 1, skipping duplicates; versionNo 1 gets nothing here.
	/// </summary>
	public void _playExtraPack()
	{
		// Family Version
		if (uiSetup.versionNo == 0 && PlayerPrefs.GetInt("ExtraPack2017", 0) == 1)
		{
			// Add to truth List
			List<string> thru = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/family/extra/extra_pack_verites", "extra_verites", "normal");

			foreach (string t in thru)
			{
				if (!uiSetup.thruth.Contains (t))
					uiSetup.thruth.Add (t);
			}

			// Add to dare list
			List<string> dare = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/family/extra/extra_pack_actions", "extra_actions", "normal");

			foreach (string d in dare)
			{
				if (!uiSetup.dare.Contains (d))
					uiSetup.dare.Add (d);
			}
		}

		// Fiesta Version
		if (uiSetup.versionNo == 2 && PlayerPrefs.GetInt("ExtraPack2017", 0) == 1)
		{
			// Add to truth List
			List<string> thru = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/picole/patrick_verites", "verites", "fiesta");

			foreach (string t in thru)
			{
				if (!uiSetup.thruth.Contains (t))
					uiSetup.thruth.Add (t);
			}

			// Add to dare list
			List<string> dare = ReturnJSON.ReadingJSon ("JSON/" + uiSetup.language + "/picole/patrick_actions", "actions", "fiesta");

			foreach (string d in dare)
			{
				if (!uiSetup.dare.Contains (d))
					uiSetup.dare.Add (d);
			}
		}
	}

	public void _playAll()
	{
		// Called from the Valentine pop-up, which is open at that moment, so the toggle on the
		// next line closes it before player selection opens.
		_chooseJsonAll ();
		_ShowHideValentinePopUp ();
		_AfterValentinePopUpOrPlay ();
	}

	public void _playValentines()
	{
		_chooseJsonVal ();
		_ShowHideValentinePopUp ();
		_AfterValentinePopUpOrPlay ();
	}

	public void _checkForPurchase()
	{
		// Either purchase flag swaps the home pack button for its done variant. This runs from
		// Update every frame, and nothing switches the buttons back.
		if (PlayerPrefs.GetInt ("Valentine2017", 0) == 1 || PlayerPrefs.GetInt("ExtraPack2017", 0) == 1)
		{
			_Home.transform.Find ("btn_packVal").gameObject.SetActive (false);
			_Home.transform.Find ("btn_packValDONE").gameObject.SetActive (true);
		}
	}





	/// <summary>
	/// ShowHide methods
	/// </summary>

	// Show the Rules Panel from the Home Panel
	public void _ShowRules()
	{
		_Home.SetActive (false);
		_Rules.SetActive (true);
		_ChoosePlayer.SetActive (false);
		_Play.SetActive (false);
		_Finish.SetActive (false);
		uiSetup.corousel.SetActive (false);
	}

	// Show the Home Panel from the Rules Panel
	public void _ShowHomeScreenFromRules()
	{
		Advertisement.instance._hideBanner ();

		_Home.SetActive (true);
		_Rules.SetActive (false);
		_ChoosePlayer.SetActive (false);
		_Play.SetActive (false);
		_Finish.SetActive (false);
		uiSetup.corousel.SetActive (true);
	}

	// Show the Home Panel
	public void _ShowHomeScreen()
	{
		// Reloads by build index rather than switching panels, so this scene's panel state is
		// discarded.
		SceneManager.LoadScene (1);
		Advertisement.instance._hideBanner ();
	}

	public void _GoBackToHomeScreen()
	{
		// Leaving a game only toggles the two-button confirmation pop-up; the actual return
		// happens elsewhere.
		_show2ButtonPopUpError ();
	}

	public void _AfterValentinePopUpOrPlay()
	{
		// Resets the turn counters and gag state so that a new player selection starts a fresh
		// count.
		uiSetup.turnPerAll = 0;
		uiSetup.turnPerPlayer = 0;

		uiSetup.corousel.SetActive (false);
		gagStep = 0;
		uiSetup._changeTextToAddRemove ();
		uiSetup._setPictureAndName ();

		_Home.SetActive (false);
		_Rules.SetActive (false);
		_ChoosePlayer.SetActive (true);
		_Play.SetActive (false);
		_Finish.SetActive (false);

		// Guarantees at least one player row exists when the screen opens with an empty list.
		if (uiSetup.playerName.Count == 0)
		{
			uiSetup._addPlayer();
		}
	}

	private void _addPlayer()
	{
		uiSetup._addPlayer ();
	}


	// Show Choose Player from Home, add players at start
	public void _ShowChoosePlayer()
	{
		Advertisement.instance._showBanner ();
		// Add full version
		if (PlayerPrefs.GetInt ("Valentine2017", 0) == 0)
		{
			if (PlayerPrefs.GetInt ("ExtraPack2017", 0) == 1)
			{
				_playExtraPack ();
			}
			_AfterValentinePopUpOrPlay ();
		}
		else
		{
			_ShowHideValentinePopUp ();
		}
	}

	public void _ShowFirstPlay(int continuePlay = 0)
	{
		// continueToTheNextScreen validates the setup: 0 means proceed, while 1, 2 and 3 map to
		// the player, name and sprite errors. Any other value does nothing.
		int temp = uiSetup.continueToTheNextScreen();
		if   (temp == 0)		{
			_Home.SetActive(false);
			_Rules.SetActive(false);
			_ChoosePlayer.SetActive(false);
			_Play.SetActive(true);
			// A continuePlay of 0 starts a new round sequence with zeroed turn counters; any other
			// value resumes without resetting them or the button states.
			if (continuePlay == 0)
			{
				uiSetup.turnPerAll = 0;
				uiSetup.turnPerPlayer = 0;
				_showFirstRound ();
			}
			else
				_continueFirstRound ();

			// Save names and sprites
			uiSetup._saveNames();

			_Finish.SetActive(false);
		} else if (temp == 1) {
			_showPopUpError ("player");
		} else if (temp == 2)	{
			_showPopUpError ("name");
		} else if (temp == 3) {
			_showPopUpError ("sprite");
		}
	}

	public void _ShowSettings()
	{
		StartCoroutine (ShowSettings ());
	}

	public void _HideSettings()
	{
		StartCoroutine (HideSettings ());
	}

	public void _ShowAddPlayers()
	{
		_Home.SetActive (false);
		_Rules.SetActive (false);
		_ChoosePlayer.SetActive (false);
		_Play.SetActive (false);
		_Finish.SetActive (false);
	}

	public void _ShowRemovePlayers()
	{
		_Home.SetActive (false);
		_Rules.SetActive (false);
		_ChoosePlayer.SetActive (false);
		_Play.SetActive (false);
		_Finish.SetActive (false);
	}

	public void _showFirstRound()
	{
		StartCoroutine (ShowFirstRound());
	}

	public void _continueFirstRound()
	{
		StartCoroutine (ContinueFirstRound());
	}

	/// <summary>
	/// Second Page for THRUTH
	/// </summary>
	public void _showSecondRoundT()
	{
		// Multi-touch taps are ignored, so only a single-finger press starts a round.
		if (Input.touchCount <= 1)
		{
			tButton.interactable = false;
			dButton.interactable = false;
			rButton.interactable = false;

			doneButton1.interactable = true;
			doneButton2.interactable = true;

			_panelDone.SetActive (false);
			_panelNotDone.SetActive (false);

			// If dare was pressed first, both flags are now set. In that case no round starts, and
			// both flags are cleared after 0.7 s so the buttons can work again.
			pressedT = true;

			// Run the code every round
			if (Input.touchCount <= 1 && !pressedD)
				StartCoroutine (_roundPlay (0));

			if (pressedD)
				StartCoroutine (_waitAWhileD ());

			// Change color if t or d
			Color color = uiSetup.hexToColor (uiSetup.colorsForNewGame [2]);

			// Tints the rule and point texts with the truth color from colorsForNewGame index 2;
			// the dare path uses index 0.
			uiSetup.txt_addRule.color = color;
			uiSetup.pointsLeft1.color = color;
			uiSetup.pointsLeft2.color = color;
			uiSetup.pointsRight1.color = color;
			uiSetup.pointsRight2.color = color;
		}
	}

	/// <summary>
	/// Second Page for DARE
	/// </summary>
	public void _showSecondRoundD()
	{
		if (Input.touchCount <= 1)
		{
			tButton.interactable = false;
			dButton.interactable = false;
			rButton.interactable = false;

			doneButton1.interactable = true;
			doneButton2.interactable = true;

			_panelDone.SetActive (false);
			_panelNotDone.SetActive (false);
			
			pressedD = true;

			// Run the code every round
			if (Input.touchCount <= 1 && !pressedT)
				StartCoroutine (_roundPlay (1));

			if (pressedT)
				StartCoroutine (_waitAWhileT ());

			Color color = uiSetup.hexToColor (uiSetup.colorsForNewGame [0]);
			uiSetup.txt_addRule.color = color;
			uiSetup.pointsLeft1.color = color;
			uiSetup.pointsLeft2.color = color;
			uiSetup.pointsRight1.color = color;
			uiSetup.pointsRight2.color = color;
		}
	}

	public void _showSecondRoundR()
	{
		// Random.Range with int bounds excludes the upper bound, so rand is 0 or 1, giving truth
		// and dare an even chance.
		int rand = UnityEngine.Random.Range (0, 2);

		if (rand == 1)
		{
			_showSecondRoundT ();
		}
		else
		{
			_showSecondRoundD ();
		}
	}

	IEnumerator _waitAWhileT()
	{
		// Realtime waits ignore Time.timeScale, so the 0.7 s debounce still runs out while the
		// game is paused.
		yield return new WaitForSecondsRealtime (0.7f);
		pressedT = false;
		pressedD = false;
	}

	IEnumerator _waitAWhileD()
	{
		yield return new WaitForSecondsRealtime (0.7f);
		pressedT = false;
		pressedD = false;
	}

	IEnumerator _roundPlay(int no)
	{
		// This 0.1 s delay lets a near-simultaneous press of the other button set its flag, in
		// which case the check below skips the round.
		yield return new WaitForSecondsRealtime (0.1f);

		if (no == 1) // round play for Dare
		{
			// The round proceeds unless both buttons were pressed.
			if ((!pressedD || !pressedT))
			{
				// ShowInt counts rounds since the last interstitial. Starting from 0, rounds 1 to
				// 10 raise it to 10, and round 11 shows the ad and resets it to 0.
				if (PlayerPrefs.GetInt("ShowInt", 0) >= 10)
				{
					PlayerPrefs.SetInt ("ShowInt", 0);
					Advertisement.instance._showInterstitial ();
				}
				else
				{
					PlayerPrefs.SetInt ("ShowInt", PlayerPrefs.GetInt ("ShowInt", 0) + 1);
				}

				Animator animSettings = _Play.GetComponent<Animator> ();
				animSettings.SetBool ("Play1", true);
				animSettings.SetBool ("Play2", false);
				animSettings.SetBool ("Gag1", false);
				animSettings.SetBool ("Gag2", false);
				_Finish.SetActive (false);

				// playMethod 1 marks dare and 0 marks truth for UISetup, before it swaps mode and
				// picks the next entry.
				uiSetup.playMethod = 1;
				uiSetup._changeGameModeD ();
				uiSetup._ChangeThruthOrDare ();
			}
		}
		else
		{
			if ((!pressedD || !pressedT))
			{
				if (PlayerPrefs.GetInt("ShowInt", 0) >= 10)
				{
					PlayerPrefs.SetInt ("ShowInt", 0);
					Advertisement.instance._showInterstitial ();
				}
				else
				{
					PlayerPrefs.SetInt ("ShowInt", PlayerPrefs.GetInt ("ShowInt", 0) + 1);
				}

				// Go to the first screen
				Animator animSettings = _Play.GetComponent<Animator> ();
				animSettings.SetBool ("Play1", true);
				animSettings.SetBool ("Play2", false);
				animSettings.SetBool ("Gag1", false);
				animSettings.SetBool ("Gag2", false);
				_Finish.SetActive (false);

				uiSetup.playMethod = 0;
				uiSetup._changeGameModeT ();
				uiSetup._ChangeThruthOrDare ();
			}
		}

		// Clears both flags 0.7 s after the round starts, ending the window in which a second tap
		// is ignored.
		yield return new WaitForSecondsRealtime (0.7f);

		pressedT = false;
		pressedD = false;

		// Change the color back to normal
		if (no == 0)
		{
			Color color = uiSetup.hexToColor (uiSetup.colorsForNewGame [2]);
			uiSetup.txt_addRule.color = color;
		}
		else
		{
			Color color = uiSetup.hexToColor (uiSetup.colorsForNewGame [0]);
			uiSetup.txt_addRule.color = color;
		}
	}

	// Show the gag pannel
	public void _showGag()
	{
		// The checks run in this order, so one call from state 1 moves to 2, advances the player,
		// and then resets to 0. A call from state 0 moves to 1 and starts the gag animation, and
		// the state-2 check below does not fire.
		if(gagStep == 1)
		{
			gagStep = 2;
			_showFinishPanel ();
		}

		if (gagStep == 0)
		{
			gagStep = 1;

			StartCoroutine (ShowGag ());
		} 

		if (gagStep == 2)
		{
			gagStep = 0;
		}
	}

	// Calculate player number after each turn is complete
	public void _showFinishPanel()
	{
		// Advances the 1-based turn and wraps after the last player. For example, with 3 players,
		// turn 3 goes back to 1, and wrapping to 1 increments the round.
		if (PlayerPrefs.GetInt("PlayerNumber") + 1 <= uiSetup.getPlayerCount())
		{
			PlayerPrefs.SetInt ("PlayerNumber", PlayerPrefs.GetInt ("PlayerNumber", 1) + 1);
		}
		else
		{
			PlayerPrefs.SetInt ("PlayerNumber", 1);
		}

		if (PlayerPrefs.GetInt ("PlayerNumber", 1) == 1)
		{
			uiSetup.round++;
		}
	}

	public void _showPopUpError(string error)
	{
		uiSetup.updateErrorPanel (error);

		// Toggles the pop-up, so calling it while the pop-up is open hides it even though the
		// error text was just updated; _showPopUpErrorJust always shows it.
		if (_PopUpError.activeInHierarchy)
		{
			_PopUpError.SetActive (false);
		} 
		else
		{
			_PopUpError.SetActive (true);
		}
	}

	public void _showPopUpErrorJust(string error)
	{
		uiSetup.updateErrorPanel (error);
		_PopUpError.SetActive (true);
	}

	public void _show2ButtonPopUpError()
	{
		if (_PopUpError2Buttons.activeInHierarchy)
		{
			_PopUpError2Buttons.SetActive (false);
		}
		else
		{
			_PopUpError2Buttons.SetActive (true);
		}
	}

	public void _TakePictureAndStore ()
	{
	}

	private void Update()
	{
		// Runs every frame: it keeps the banner hidden on the home panel, refreshes the ad-free
		// countdown text and rechecks the purchase buttons.
		if (_Home.activeInHierarchy)
			Advertisement.instance._hideBanner ();

		updateTime ();
		_checkForPurchase ();

		//Back to home when pressed is quit on android
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// Back or Escape acts only on the rules panel, where it reloads the home scene; other
			// panels ignore it.
			if (_Rules.activeInHierarchy)
			{
				uiSetup.corousel.SetActive (true);
				_ShowHomeScreen ();
			}
		}
	}

	IEnumerator HideSettings()
	{		
		// Unlike the realtime waits used for rounds, this scaled wait stretches or stalls with
		// Time.timeScale.
		yield return new WaitForSeconds (0.5f);

		_Home.SetActive (false);
		_Rules.SetActive (false);
		_ChoosePlayer.SetActive (false);
		_Play.SetActive (true);
		_Finish.SetActive (false);		
	}

	IEnumerator ShowSettings()
	{
		yield return new WaitForSeconds (0.5f);

		_Home.SetActive (false);
		_Rules.SetActive (false);
		_ChoosePlayer.SetActive (false);
		_Play.SetActive (true);
		_Finish.SetActive (false);
	}

	IEnumerator ContinueFirstRound()
	{
		Animator animSettings = _Play.GetComponent<Animator> ();
		animSettings.SetBool ("Play1", false);

		if (gagStep != 2)
		{
			animSettings.SetBool ("Play2", true);
		}
		else
		{
			animSettings.SetBool ("Gag2", true);
		}
			
		animSettings.SetBool ("Gag1", false);
		animSettings.SetBool ("Gag2", true);
		_Finish.SetActive (false);

		// Animate secondRound
		if (_Play.transform.Find ("secondRound").gameObject.activeInHierarchy)
		{
			// A zero-second wait still suspends until the next frame before the round text is
			// refreshed.
			yield return new WaitForSeconds (0.0f);
		}

		uiSetup.updateEveryRound ();
		yield return null;
	}

	// Successfully go to play panel
	IEnumerator ShowFirstRound()
	{
		tButton.interactable = true;
		dButton.interactable = true;
		rButton.interactable = true;

		doneButton1.interactable = false;
		doneButton2.interactable = false;

		// Calculate the actual turn per player
		if (PlayerPrefs.GetInt ("PlayerNumber", 1) == 1)
		{
			// turnPerAll counts full rotations, since it rises only on player 1's turn;
			// turnPerPlayer rises on every turn.
			uiSetup.turnPerAll++;
		}
		uiSetup.turnPerPlayer++;		

		Animator animSettings = _Play.GetComponent<Animator> ();
		animSettings.SetBool ("Play1", false);

		if (gagStep != 2)
		{
			animSettings.SetBool ("Play2", true);
		}
		else
		{
			animSettings.SetBool ("Gag2", true);
		}

		animSettings.SetBool ("Gag1", false);
		animSettings.SetBool ("Gag2", true);
		_Finish.SetActive (false);

		// Animate secondRound
		if (_Play.transform.Find ("secondRound").gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds (0.0f);
		}

		uiSetup.updateEveryRound ();
		yield return null;
	}

	IEnumerator ShowGag()
	{
		Animator animSettings = _Play.GetComponent<Animator> ();
		animSettings.SetBool ("Play1", false);
		animSettings.SetBool ("Play2", false);
		animSettings.SetBool ("Gag1", true);
		animSettings.SetBool ("Gag2", false);

		yield return new WaitForSeconds (0.6f);

		// The texts are refreshed only after the 0.6 s gag animation has had time to play.
		uiSetup.updateEveryRound ();
		uiSetup._changeGag ();
	}

	/// <summary>
	/// Reset game.
	/// </summary>
	public void _resetGame()
	{
		// Restores the start-of-turn button state: the choice buttons are on and the done buttons
		// are off until a round starts.
		tButton.interactable = true;
		dButton.interactable = true;
		rButton.interactable = true;

		doneButton1.interactable = false;
		doneButton2.interactable = false;

		LeaderboardRules.instance.leaderboardPanel.SetActive (false);

		// Reset all scores to 0, the game has restarted
		for (int i = 0; i < uiSetup.playerScore.Count; i++)
		{
			uiSetup.playerScore [i] = 0;
		}

		// Play restarts from player 1 in round 1 with all scores at 0.
		PlayerPrefs.SetInt ("PlayerNumber", 1);
		uiSetup.turnPerAll = 0;
		uiSetup.turnPerPlayer = 0;
		uiSetup.round = 1;

		// Reset list
		uiSetup.myOwnDares = new List<string> ();
		uiSetup.myOwnTruths = new List<string> ();
		uiSetup.truthShown = new List<int> ();
		uiSetup.daresShown = new List<int> ();

		PlayerPrefs.GetInt ("Position", 100);
		PlayerPrefs.SetInt ("TryCategory", 0);
		// Rebuilds the truth and dare pools after the custom entries and shown-index lists have
		// been cleared.
		uiSetup._addTruthsAndDares();
	}

	// Rate us
	public void _rateUs()
	{
		print("Rate us");
		// Picks the store page by language (FR or any other) and by versionNo (0, 1, or any other
		// value, which falls to the third variant).
		if (uiSetup.language.Equals("FR"))
		{
			if (uiSetup.versionNo == 0)
			{
				// Family
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.actionouverite_family");
			}
			else if (uiSetup.versionNo == 1)
			{
				// Hot
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.actionouverite_hot");
			}
			else
			{
				// Picole
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.actionouverite_picole");
			}
		}
		else
		{
			if (uiSetup.versionNo == 0)
			{
				// Family
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.truthordare_family");
			}
			else if (uiSetup.versionNo == 1)
			{
				// Hot
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.truthordare_hot");
			}
			else
			{
				// Picole
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.truthordare_drinking");
			}
		}
	}

	public void updateTime()
	{
		// Without a stored start time, the label keeps this default prompt.
		string time = "Disable ads for 1 hour";

		if (uiSetup.language == "FR")
		{
			time = "Enlever les pubs pour 1 heure";
		}

		if (!PlayerPrefs.GetString ("initialTime", string.Empty).Equals(string.Empty))
		{
			DateTime dateValue = Convert.ToDateTime(PlayerPrefs.GetString("initialTime", string.Empty));

			DateTime now = DateTime.Now;

			TimeSpan timeSpan = now - dateValue;

			// Elapsed whole seconds since the ad-free period began; once it reaches 3600, the
			// stored time is cleared and the prompt returns.
			int result = (int)timeSpan.TotalSeconds;

			if ((3600 - result) > 0)
			{
				// Turns the elapsed time into a negative remaining time and splits it using
				// truncating division. For example, 100 s elapsed gives -3500, which yields 0
				// hours and -58 minutes with -20 left over; after the signs are flipped, the label
				// reads 58 m : 20 s.
				result = result - (3600);

				int hours = (result / 3600);
				result = result - ((hours) * 3600);
				int minutes = (result / 60);
				result = result - ((minutes) * 60);

				if (hours < 0)
				{
					hours = -hours;
				}
				if (minutes < 0)
				{
					minutes = -minutes;
				}
				if (result < 0)
				{
					result = -result;
				}

				string hoursPadding = string.Empty;
				string minutesPadding = string.Empty;
				string secondsPadding = string.Empty;
				if (hours < 10)
				{
					hoursPadding = "0";
				}
				if (minutes < 10)
				{
					minutesPadding = "0";
				}
				if (result < 10)
				{
					secondsPadding = "0";
				}

				// Hours are dropped from the label, since the remaining time is always under one
				// hour on this path.
				time = minutesPadding + minutes + " m : " + secondsPadding + result + " s";
			}
			else
			{
				PlayerPrefs.SetString ("initialTime", string.Empty);
			}
		}

		times.text = time;
	}
}
