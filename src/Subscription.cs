/*
 * Sets up a subscription offer panel during Awake. It translates the labels into French when the
 * system language is French, and places the terms scroll view below the start button. It loads the
 * rules text and the offer text from Resources, and puts in the store's localized price once the
 * purchaser is initialized. The panel stays active only if the ShowSubscriberBox flag was 1 and
 * neither RemoveAds nor Subscription is 1. A coroutine then sets the start label and checks those
 * flags again a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class Subscription : MonoBehaviour
{
	public RectTransform btn_start;
	public RectTransform sv_terms;
	public RectTransform btn_restore;
	public Text rulesTxt;
	public Text subscriptionText;
	public GameObject rulesBox;

	//UI
	public Purchaser purchaser;
	public Text txt_nameOfProject;
	public Text txt_removeAds;
	public Text txt_unlimitedGames;
	public Text txt_unlockAllFeatures;
	public Text txt_subscribe;
	public Text txt_restorePurchases;
	public Text txt_termsOfUse;
	public Text txt_PrivacyPolicy;

	void OnEnable()
	{
		

	}

	void Awake()
	{
		txt_nameOfProject.text = Application.productName;

		if (Application.systemLanguage == SystemLanguage.French)
		{
			txt_removeAds.text = "Supprimer TOUTES les PUBS";
			txt_unlimitedGames.text = "Jeux ILLIMITÉ en tant qu'abonnés";
			txt_unlockAllFeatures.text = "Débloquer TOUTES les fonctionnalités";
			txt_restorePurchases.text = "Restaurer les achats";
			txt_termsOfUse.text = "Conditions d'utilisation";
			txt_PrivacyPolicy.text = "Politique de confidentialité";
		}
		
		// The terms view sits one start-button height below that button, and the object named
		// _subscriptionBoxP gets 80 more, so a 100-high button puts it 180 below.
		float toSubtract = btn_start.rect.height;
		if(gameObject.name.Equals("_subscriptionBoxP"))
		{
			toSubtract+=80;
		}
		sv_terms.anchoredPosition = new Vector2(sv_terms.anchoredPosition.x,btn_start.anchoredPosition.y-toSubtract);
		float toSubstractStatus = btn_restore.localPosition.y - sv_terms.localPosition.y+30;
		toSubstractStatus = -200;
		// Because the value was set to -200 just above, the height delta always ends at 200.
		sv_terms.sizeDelta = new Vector2(sv_terms.sizeDelta.x,-toSubstractStatus);

		string platform = "A";

		string language = "En";
		if(Application.systemLanguage == SystemLanguage.French)
		{
			language = "Fr";
		}

		// Resource names join a prefix, the language and the platform, for example txt_rulesFrA;
		// if the asset is missing, asset is null and reading its text throws.
		TextAsset asset = (TextAsset)Resources.Load ("txt_rules" + language +platform, typeof(TextAsset));
		string rulestext = asset.text;
		rulesTxt.text = rulestext;

		asset = (TextAsset)Resources.Load ("txt_sub" + language +platform, typeof(TextAsset));
		string subtext = asset.text;
		if(purchaser.IsInitialized())
		{
			// Only the literal 4.99€ in the loaded text is swapped for the localized price of the
			// subscription product.
			subtext = subtext.Replace("4.99€",Purchaser.m_StoreController.products.WithID(Purchaser.subscription).metadata.localizedPriceString);
		}
		subscriptionText.text = subtext;

		// The flag shows the panel only once: reading 1 keeps it visible and resets the flag to 0.
		if(PlayerPrefs.GetInt("ShowSubscriberBox", 0)==1)
		{
			PlayerPrefs.SetInt("ShowSubscriberBox", 0);
		}
		else
		{
			gameObject.SetActive(false);
		}

		if(PlayerPrefs.GetInt("RemoveAds", 0)==1 || PlayerPrefs.GetInt("Subscription",0)==1)
		{
			this.gameObject.SetActive(false);
		}

		// The coroutine starts only while the panel is still active, because Unity cannot start a
		// coroutine on an inactive object.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(ReplaceStartTextWithJson());
		}

	}

	/// <summary>
	/// Any value other than 1 hides the rules box.
	/// </summary>
	public void _showRulesBox(int i)
	{
		if (i == 1)
		{
			rulesBox.SetActive(true);
		}
		else
		{
			rulesBox.SetActive(false);
		}
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("IsFromGame", 0);
		Debug.Log("Application ending after " + Time.time + " seconds");

	}

	/// <summary>
	/// An interstitial is shown only when CanShowAd is 1, and the panel is hidden in both cases.
	/// </summary>
	public void _disableAndShowAd()
	{
		if(PlayerPrefs.GetInt("CanShowAd", 0) == 1)
		{
			Advertisement.instance._showInterstitial();
			print ("SHOW AD FROM SUB");
		}else{
			print("DONT SHOW AD FROM SUB");
		}
		gameObject.SetActive(false);
	}

	IEnumerator ReplaceStartTextWithJson()
	{
		if (Application.systemLanguage == SystemLanguage.French)
		{
			txt_subscribe.text = "Commencer";
		}
		else
		{
			txt_subscribe.text = "Start";
		}


		// After the frame ends, the panel hides itself if a purchase flag has been set by then.
		yield return new WaitForEndOfFrame();

		if(PlayerPrefs.GetInt("RemoveAds", 0)==1 || PlayerPrefs.GetInt("Subscription",0)==1)
		{
			this.gameObject.SetActive(false);
		}

	}

}
