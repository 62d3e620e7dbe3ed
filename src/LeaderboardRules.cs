/*
 * Switches which rules or leaderboard panel is visible, chosen by an integer code passed to
 * _showPanel, and pops each panel it shows in with a scale tween. Every call first hides the
 * banner and all panels, so the switch only has to enable one. A listener on the add-rule input
 * keeps its done button disabled while the text is empty. AddDelete.instance decides whether the
 * rule list or the empty panel opens, and whether a new rule may be added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LeaderboardRules : MonoBehaviour
{

	public Functionality functionality;
	public bool isEdit = false;

	public static LeaderboardRules instance;

	public GameObject master_panel_rules, leaderboardPanel, noRules_panel, addedRules_panel, addARule_panel;

	void Start ()
	{
		instance = this;

		// Transform.Find returns null when a child is missing, so panel_addARule/InputField and
		// img_done must exist under addARule_panel or this chain throws.
		addARule_panel.transform.Find("panel_addARule").Find("InputField").GetComponent<InputField>().onValueChanged.AddListener(delegate (string arg0) {

			if (addARule_panel.transform.Find("panel_addARule").Find("InputField").GetComponent<InputField>().text.Length == 0)
			{
				addARule_panel.transform.Find("panel_addARule").Find("img_done").GetComponent<Button>().interactable = false;
			}
			else
			{
				addARule_panel.transform.Find("panel_addARule").Find("img_done").GetComponent<Button>().interactable = true;
			}
		});

	}

	public void _showPanel (int i)
	{
		Advertisement.instance._hideBanner();
		// The parents are hidden too because codes 1 to 3 show a panel by enabling its parent as
		// well; without this, a parent opened earlier would stay visible.
		addedRules_panel.transform.parent.gameObject.SetActive(false);

		addARule_panel.transform.parent.gameObject.SetActive(false);

		leaderboardPanel.SetActive(false);
		noRules_panel.SetActive(false);
		addedRules_panel.SetActive(false);
		addARule_panel.SetActive(false);

		switch (i) {
		case 0:
			master_panel_rules.SetActive (false);
			leaderboardPanel.SetActive(true);
			StartCoroutine (_doScale (leaderboardPanel.transform.Find ("img_back").GetComponent<RectTransform> (), new Vector3 (1.1f, 1.1f, 1.1f), 0.4f));
			break;
		case 1:
			isEdit = false;
			// With no stored rules the empty-state panel opens; otherwise the list opens and
			// AddDelete reloads its entries into it.
			if (AddDelete.instance._checkIfWeHaveTorD () == false) {
				noRules_panel.transform.parent.gameObject.SetActive (true);
				noRules_panel.SetActive(true);
				StartCoroutine (_doScale (noRules_panel.transform.parent.GetComponent<RectTransform> (), new Vector3 (1.1f, 1.1f, 1.1f), 0.4f));
			} else {
				addedRules_panel.transform.parent.gameObject.SetActive (true);
				addedRules_panel.SetActive (true);
				StartCoroutine (_doScale (addedRules_panel.transform.parent.GetComponent<RectTransform> (), new Vector3 (1.1f, 1.1f, 1.1f), 0.4f));
				AddDelete.instance._loadChallenges ();
			}
			break;
		case 2:
			addedRules_panel.transform.parent.gameObject.SetActive (true);
			addedRules_panel.SetActive (true);
			StartCoroutine (_doScale (addedRules_panel.transform.parent.GetComponent<RectTransform> (), new Vector3 (1.1f, 1.1f, 1.1f), 0.4f));
			break;
		case 3:
			// Without the ExtraPack2017 flag set to 1, only three custom rules are allowed; the
			// fourth attempt to add falls back to the list and shows the "onlythree" error. An edit
			// adds no rule, so it always opens the panel.
			if (isEdit || PlayerPrefs.GetInt ("ExtraPack2017", 0) == 1 || AddDelete.instance._checkHowManyTorD () < 3) {
				if (isEdit == false) {
					// A new rule starts from an empty input, while an edit keeps the text already
					// there.
					AddDelete.instance._selectT ();
					addARule_panel.transform.Find("panel_addARule").Find("InputField").GetComponent<InputField>().text = string.Empty;
				}

				addARule_panel.transform.parent.gameObject.SetActive (true);
				addARule_panel.SetActive (true);
				StartCoroutine (_doScale (addARule_panel.transform.parent.GetComponent<RectTransform> (), new Vector3 (1.1f, 1.1f, 1.1f), 0.4f));
			} else {
				// Re-entering with code 1 hides everything again and shows the list or empty panel
				// before the error popup appears.
				_showPanel (1);
				functionality._showPopUpError ("onlythree");
			}

			break;
		case 4:
			// Code 4 closes the rules screen and the leaderboard and brings the banner back.
			Advertisement.instance._showBanner();
			master_panel_rules.SetActive(false);
			leaderboardPanel.SetActive(false);
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Starts at zero scale, tweens to v over time, waits that long, then settles to 1 in 0.1 s;
	/// for example 0 to 1.1 over 0.4 s, then 1.1 to 1.
	/// </summary>
	public IEnumerator _doScale (RectTransform rt, Vector3 v, float time)
	{
		rt.localScale = Vector3.zero;
		rt.DOScale (v, time);
		yield return new WaitForSeconds (time);
		rt.DOScale (Vector3.one, 0.1f);
	}
}
