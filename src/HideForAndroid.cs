using UnityEngine;

public class HideForAndroid : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// Hides its own object as soon as the scene starts, whatever platform it runs on.
		gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
