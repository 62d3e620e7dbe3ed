/*
 * Sets the pack button's sprites and labels from uiSetup.versionNo and uiSetup.language. The
 * stored RemoveAds flag then picks the purchased or unpurchased face, and the removeAds button is
 * disabled once bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraBtn : MonoBehaviour
{
	public Image back;
	public Image leftImage;
	public Image backPurcashed;
	public Image rightImagePurchased;

	public Sprite backSpr;
	public Sprite leftImageSpr;
	public Sprite backPurcashedSpr;
	public Sprite rightImagePurchasedSpr;

	public Text txt_notPurchased;
	public Text txt_purchased;

	public Sprite backSpr2;
	public Sprite leftImageSpr2;
	public Sprite backPurchasedSpr2;
	public Sprite rightImagePurchasedSpr2;
    public UISetup uiSetup;
    public Button removeAds;

	void Start()	
	{
		//have to check which bt we are in
		if (uiSetup.versionNo == 0) {
			
			// versionNo 0 uses the first sprite set and the extra-pack text. Any value other than
			// 0 or 2 leaves the sprites and text as set in the scene.
			back.sprite = backSpr;
			leftImage.sprite = leftImageSpr;
			backPurcashed.sprite = backPurcashedSpr;
			rightImagePurchased.sprite = rightImagePurchasedSpr;
			// "FR" picks the French text and any other language gets English; the size tags rely
			// on rich text being enabled on the label.
			if (this.uiSetup.language.Equals ("FR")) {
				txt_notPurchased.alignment = TextAnchor.MiddleCenter;
				txt_purchased.text = "EXTRA PACK\nACHETÉ !";
				txt_notPurchased.text = "<size=35>EXTRA PACK</size>\n<size=30>Supprimer pub\n" +
					"200 vérités ou actions\n" +
					"Ajouter des règles en illimité</size>";
			} else {
				txt_notPurchased.alignment = TextAnchor.MiddleCenter;
				txt_purchased.text = "EXTRA PACK\nPURCHASED !";
				txt_notPurchased.text = "<size=35>EXTRA PACK</size>\n<size=30>Remove ads\n" +
					"200 truths and dares\n" +
					"Add unlimited truths and dares</size>";
			}

		}

		if (uiSetup.versionNo == 2)
		{
			back.sprite = backSpr2;
			leftImage.sprite = leftImageSpr2;
			// Version 2 also resizes the left and right images, to 153x153 and 146x144.
			leftImage.GetComponent<RectTransform> ().sizeDelta = new Vector2(153,153);
			backPurcashed.sprite = backPurchasedSpr2;
			rightImagePurchased.sprite = rightImagePurchasedSpr2;
			rightImagePurchased.GetComponent<RectTransform>().sizeDelta = new Vector2(146, 144);
			if (this.uiSetup.language.Equals ("FR")) {
				txt_notPurchased.alignment = TextAnchor.MiddleCenter;
				txt_purchased.text = "PACK SOIRÉE\nACHETÉ !";
				txt_notPurchased.text = "<size=35>PACK SOIRÉE</size>\n<size=30>(+100 questions)</size>";
			} else {
				txt_notPurchased.alignment = TextAnchor.MiddleCenter;
				txt_purchased.text = "PARTY PACK\nPURCHASED!";
				txt_notPurchased.text = "<size=35>PARTY PACK</size>\n<size=30>(+100 questions)</size>";
			}
				
		}
        // A missing key reads as 0, so the unpurchased face shows by default.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 1)
        {
            backPurcashed.gameObject.SetActive(true);
            back.gameObject.SetActive(false);
            removeAds.interactable = false;
        }
        else
        {
            backPurcashed.gameObject.SetActive(false);
            back.gameObject.SetActive(true);
            removeAds.interactable = true;
        }

    }

}
