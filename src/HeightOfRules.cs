/*
 * On start, registers itself as the shared instance and, when the RemoveAds preference is 1, sets
 * each table's bottom offset to 30.
 */
using UnityEngine;

public class HeightOfRules : MonoBehaviour {


	public GameObject [] tables;

	public static HeightOfRules instance;
	void Start () {

		instance = this;

		fixHeight ();
	}
		

	public void fixHeight()
	{
		if (PlayerPrefs.GetInt ("RemoveAds") == 1) {
			foreach(GameObject go in tables)
            {
                go.GetComponent<RectTransform>().offsetMin = new Vector2(go.GetComponent<RectTransform>().offsetMin.x, 30);
            }
		}
	}
}
