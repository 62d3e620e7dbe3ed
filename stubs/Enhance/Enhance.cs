// Stand-in for the Enhance ad SDK: every call prints one line `Enhance.<Method>(<args>)`; ads are always ready.
using System;

/// <summary>Ads, consent and local notifications, as asked by the game.</summary>
public static class Enhance
{
	public enum Position { TOP, BOTTOM }

	public enum RewardType { ITEM, COINS }

	static void Print(string method, params object[] args)
	{
		string[] texts = new string[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			Delegate d = args[i] as Delegate;
			if (args[i] == null) texts[i] = "null";
			else if (d != null) texts[i] = d.Method.Name.StartsWith("<") ? "delegate" : d.Method.Name;
			else texts[i] = Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture);
		}
		Console.Out.WriteLine("Enhance." + method + "(" + string.Join(", ", texts) + ")");
	}

	/// <summary>Asks for notification permission; it is granted.</summary>
	public static void RequestLocalNotificationPermission(Action onPermissionGranted, Action onPermissionRefused)
	{
		Print("RequestLocalNotificationPermission", onPermissionGranted, onPermissionRefused);
		if (onPermissionGranted != null) onPermissionGranted();
	}

	public static void EnableLocalNotification(string title, string message, int delay)
	{
		Print("EnableLocalNotification", title, message, delay);
	}

	public static void ServiceTermsOptIn()
	{
		Print("ServiceTermsOptIn");
	}

	public static void ServiceTermsOptOut()
	{
		Print("ServiceTermsOptOut");
	}

	public static bool IsBannerAdReady()
	{
		Print("IsBannerAdReady");
		return true;
	}

	public static void ShowBannerAdWithPosition(Position position)
	{
		Print("ShowBannerAdWithPosition", position);
	}

	public static void HideBannerAd()
	{
		Print("HideBannerAd");
	}

	public static bool IsInterstitialReady(string placement)
	{
		Print("IsInterstitialReady", placement);
		return true;
	}

	public static void ShowInterstitialAd(string placement)
	{
		Print("ShowInterstitialAd", placement);
	}

	public static bool IsRewardedAdReady(string placement)
	{
		Print("IsRewardedAdReady", placement);
		return true;
	}

	/// <summary>Shows a rewarded video, which the player watches to the end: the reward is granted.</summary>
	public static void ShowRewardedAd(Action<RewardType, int> onRewardGranted, Action onRewardDeclined, Action onRewardUnavailable)
	{
		Print("ShowRewardedAd", onRewardGranted, onRewardDeclined, onRewardUnavailable);
		if (onRewardGranted != null) onRewardGranted(RewardType.ITEM, 1);
	}
}
