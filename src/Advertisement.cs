/*
 * Wraps Enhance ad and notification calls for one scene object that registers itself as the static
 * instance. Banner and interstitial requests must pass canShow, which checks the Subscription and
 * RemoveAds preferences and device reachability, and must also pass isOnline, which the Ping
 * coroutine refreshes. Rewarded videos check only ad readiness and store the requested reward kind
 * in rewardT for OnRewardGranted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Advertisement : MonoBehaviour
{
	#region SINGLETON PATTERN
	public static Advertisement instance = null;


	#endregion
	private bool _isBannerAdShown;
	
	
	private bool _hasLocalNotificationPermission;
	
	private int rewardT;
	public float pingInterval = 5f;
	private void Awake()
	{
         instance = this;
		if (!_hasLocalNotificationPermission)
			Enhance.RequestLocalNotificationPermission(OnPermissionGranted, OnPermissionRefused);
		
		// Integer Random.Range excludes the maximum, so this picks from 0..4 and matches about
		// once in five launches; nothing is scheduled unless permission is already recorded as
		// granted.
		if (Random.Range(0,5) == 3)
			_sendLocalNotification();
	}

	private void Start()
	{
       
	StartCoroutine(Ping());
	
	// Only a stored 1 opts in; a missing key reads as -1 and, like 0, opts out.
	if (PlayerPrefs.GetInt("ShowPersonalizedAds", -1) == 1){
			
			Enhance.ServiceTermsOptIn();
	}else {
			
			Enhance.ServiceTermsOptOut();
	}
	if (PlayerPrefs.GetInt("Subscription",0) == 1 || PlayerPrefs.GetInt("RemoveAds",0) == 1)
	{
		return;
	}
	}

	public static bool isOnline;
	UnityEngine.Networking.UnityWebRequest pingRequest;
	public void _showBanner()
	{
		// isOnline stays false until the first Ping finishes, so ads requested right at startup
		// are skipped.
		if (!canShow() || !isOnline)
			return;
		
		if (!Enhance.IsBannerAdReady())
		{
			print("Banner ad is not ready");
			return;
		}
		
		Enhance.ShowBannerAdWithPosition(Enhance.Position.BOTTOM);
		_isBannerAdShown = true;
		
		print("Showing banner ad");
	}
	
	public void _hideBanner()
	{
		if (_isBannerAdShown)
		{
			_isBannerAdShown = false;
			Enhance.HideBannerAd();
			
			print("Hiding banner ad");
		}
	}

	public void _showInterstitial()
	{
		if (!canShow() || !isOnline)
			return;
		
		if (!Enhance.IsInterstitialReady("default"))
		{
			print("Interstitial ad is not ready");
			return;
		}
		
		Enhance.ShowInterstitialAd("default");
		
		print("Showing interstitial ad");
	}
	
	public void _showRewardedVideo(int rewardT = 0)
	{
	   // Kept in a field because the grant callback gets no link back to this request.
	   this.rewardT = rewardT;
	   if (!Enhance.IsRewardedAdReady("NEUTRAL"))
	   {
		print("Rewarded ad is not ready");
		return;
	   }
	   
	   Enhance.ShowRewardedAd(OnRewardGranted, OnRewardDeclined, OnRewardUnavailable);

	}
	
	private void OnRewardGranted(Enhance.RewardType rewardType, int rewardValue)
	{
		if (rewardT == 0)
		{
		}
		else if (rewardT == 1)
		{

		}
    }
	
	private void OnRewardDeclined()
	{
		print("Reward declined");
	}
	
	private void OnRewardUnavailable()
	{
		print("Reward unavailable");
	}

	private void OnPermissionGranted()
	{
		_hasLocalNotificationPermission = true;
	}

	private void OnPermissionRefused()
	{
		_hasLocalNotificationPermission = false;
	}
	
	public bool canShow()
	{
		if (instance == null)
            instance = this;
	  if (PlayerPrefs.GetInt("Subscription",0) == 1 || PlayerPrefs.GetInt("RemoveAds",0) == 1)
	  {
		  return false;
	  }
	  if (Application.internetReachability == NetworkReachability.NotReachable)
	  {
		  return false;
	  }
		    return true;
	}
	
	private void _sendLocalNotification()
	{
		if (_hasLocalNotificationPermission)
			Enhance.EnableLocalNotification("You haven't played in a while!", "We miss you! Come and play again!", 2 * 3600);
	}
	
	IEnumerator Ping()
	{
		pingRequest = new UnityEngine.Networking.UnityWebRequest("http://www.google.com");
		 yield return pingRequest.SendWebRequest();
		 // Only a network-level failure marks the device offline; an HTTP error status still
		 // counts as online.
		 isOnline = !pingRequest.isNetworkError;
		 pingRequest.Dispose();
		 
		yield return new WaitForSeconds(pingInterval);
		// Each cycle waits pingInterval seconds, then starts a new Ping and ends, so checks
		// repeat while this object is active.
		StartCoroutine(Ping());
	}
}
