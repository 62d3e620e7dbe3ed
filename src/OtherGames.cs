/*
 * Shows two promo images and opens a link for each. Start loads the link list from a JSON
 * resource, then picks both sprites and link indices from the UI language and versionNo. French
 * uses entries 0 to 2 and any other language uses 3 to 5. Each versionNo leaves out one of the
 * three.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OtherGames : MonoBehaviour
{

	public Image game1, game2;
	public UISetup uiSetup;
	public List<string> links;
	private int link1, link2;

	Sprite game1Sp, game2Sp;

	void Start()
	{
		links = ReturnJSON.ReadingJSon("JSON/All/links", "ANDROID", "ALL");

		if (uiSetup.language.Equals("FR"))
		{
			//fr links indexes = 0, 1, 2
			if (uiSetup.versionNo == 0)
			{
				game1Sp = Resources.Load<Sprite>("Sprites/All/home/frHot");
				game2Sp = Resources.Load<Sprite>("Sprites/All/home/frDrink");
				link1 = 1;
				link2 = 2;

			}
			else if (uiSetup.versionNo == 1)
			{
				game1Sp = Resources.Load<Sprite>("Sprites/All/home/frFamily");
				game2Sp = Resources.Load<Sprite>("Sprites/All/home/frDrink");
				link1 = 0;
				link2 = 2;

			}
			else if (uiSetup.versionNo == 2)
			{
				game1Sp = Resources.Load<Sprite>("Sprites/All/home/frFamily");
				game2Sp = Resources.Load<Sprite>("Sprites/All/home/frHot");
				link1 = 0;
				link2 = 1;
			}
		}
		else
        {
			//en links indexes = 3, 4, 5

			if (uiSetup.versionNo == 0)
			{
				game1Sp = Resources.Load<Sprite>("Sprites/All/home/enHot");
				game2Sp = Resources.Load<Sprite>("Sprites/All/home/enDrink");
				link1 = 4;
				link2 = 5;

			}
			else if (uiSetup.versionNo == 1)
			{
				game1Sp = Resources.Load<Sprite>("Sprites/All/home/enFamily");
				game2Sp = Resources.Load<Sprite>("Sprites/All/home/enDrink");
				link1 = 3;
				link2 = 5;

			}
			else if (uiSetup.versionNo == 2)
			{
				game1Sp = Resources.Load<Sprite>("Sprites/All/home/enFamily");
				game2Sp = Resources.Load<Sprite>("Sprites/All/home/enHot");
				link1 = 3;
				link2 = 4;
			}
		}

		// With a versionNo outside 0 to 2, both sprites stay null and both link indices stay 0.
		game1.sprite = game1Sp;
		game2.sprite = game2Sp;
	}

	/// <summary>
	/// Uses the index that Start picked, so it depends on Start having run first.
	/// </summary>
	public void _firstAppLink()
	{
		Application.OpenURL(links[link1]);
	}
	public void _secondAppLink()
	{
		Application.OpenURL(links[link2]);
	}

	void Update()
	{

	}


}
