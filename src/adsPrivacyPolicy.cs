/*
 * Shows a consent notice for personalized ads in French or English and saves the choice in the
 * ShowPersonalizedAds preference. Start builds the policy link by adding a language suffix and
 * .pdf. It hides the notice if a choice is already saved, meaning any value other than the default
 * -1. Accepting or refusing saves 1 or 0, passes the choice to the ad service and hides the
 * notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class adsPrivacyPolicy : MonoBehaviour
{
	public Text txt_notice;
	public Text txt_textNotice;

	public Text btn_yes;
	public Text btn_no;

	private string privacyPolicyLink = "http://legal.example/legal/new/TruthOrDare";

	void Start()
	{
		if (Application.systemLanguage == SystemLanguage.French)
		{
			privacyPolicyLink += "Fr";
		}
		else
		{
			privacyPolicyLink += "En";
		}
		privacyPolicyLink += ".pdf";

		// The English text loads first and is replaced only for French, so every other language
		// falls back to English.
		TextAsset titleAsset = (TextAsset)Resources.Load ("txt_noticeEn", typeof(TextAsset));
		string titleString = titleAsset.text;
		if (Application.systemLanguage == SystemLanguage.French)
		{
	       titleAsset = (TextAsset)Resources.Load ("txt_noticeFr", typeof(TextAsset));
			titleString = titleAsset.text;
			btn_yes.text = "Continuer";
			btn_no.text = "NON";
		}
		txt_notice.text = titleString;


		TextAsset textAsset = (TextAsset)Resources.Load ("txt_textEn", typeof(TextAsset));
		string textString = textAsset.text;
		if(Application.systemLanguage == SystemLanguage.French)
		{
			textAsset = (TextAsset)Resources.Load ("txt_textFr", typeof(TextAsset));
			textString = textAsset.text;
		}

		txt_textNotice.text = textString;


		if (PlayerPrefs.GetInt("ShowPersonalizedAds", -1) != -1)
		{
			gameObject.SetActive(false);
		}
	}

	public void _showPrivacyPolicy()
	{
		// The link opens only when some network is reachable; otherwise the tap does nothing.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Application.OpenURL(privacyPolicyLink);
		}
	}

	public void _accept()
	{
		PlayerPrefs.SetInt("ShowPersonalizedAds", 1);
		Enhance.ServiceTermsOptIn();
		gameObject.SetActive(false);
	}

	public void _refuse()
	{
		PlayerPrefs.SetInt("ShowPersonalizedAds", 0);
		Enhance.ServiceTermsOptOut ();
		gameObject.SetActive(false);
	}
}
