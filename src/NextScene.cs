/*
 * Sets ShowSubscriberBox to 1, then after a zero-second wait loads the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextScene : MonoBehaviour {

	void Start ()
	{
		PlayerPrefs.SetInt ("ShowSubscriberBox", 1);
		StartCoroutine (_skipSplashscreen ());
	}

	IEnumerator _skipSplashscreen()
	{
		yield return new WaitForSeconds(0);
		SceneManager.LoadScene (1);
	}
}
