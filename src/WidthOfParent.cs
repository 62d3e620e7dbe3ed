/*
 * At start, sets this element's width to half its grandparent's rect width and keeps its height.
 */
using UnityEngine;

public class WidthOfParent : MonoBehaviour {

	RectTransform trans;

	void Start () {

		trans = base.transform.parent.transform.parent.GetComponent<RectTransform> ();

		GetComponent<RectTransform>().sizeDelta = new Vector2( trans.rect.width / 2, GetComponent<RectTransform>().sizeDelta.y);
	}

	void Update () {
		
	}
}
