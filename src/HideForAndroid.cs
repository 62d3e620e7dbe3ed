using UnityEngine;

public class HideForAndroid : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// Hides its own object as soon as the scene starts, on Android only.
#if UNITY_ANDROID
		gameObject.SetActive (false);
#endif
	}

	// Update is called once per frame
	void Update () {
		
	}
}
