// Stand-in for the ad networks: banners, interstitials, rewarded videos and the ad timing rules.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Banner and interstitial calls only write a log line, and interstitials also stamp
/// lastInterstitial. The timing checks count seconds from that stamp, or from the first use of the
/// class when there is none. The install date is saved to PlayerPrefs as round-trip text the first
/// time it is asked for.
/// </summary>
public static class AdsManager
{
	static readonly DateTime appStart = DateTime.Now;
	internal static DateTime? lastInterstitial;
	/// <summary>Seconds played in the current game; the game HUD adds Time.deltaTime to it.</summary>
	public static float fGameDuration;
	public static DateTime dateViewVideoForDrink = LoadDate("DATE_VIDEO_DRINK"), dateViewVideoForCup = LoadDate("DATE_VIDEO_CUP");

	static AdsManager() { } // runs the initialisers on the first use of the class

	public static void showBanner(bool b) { Debug.Log("[ads] showBanner " + b); }
	public static void hideBanner() { Debug.Log("[ads] hideBanner"); }
	public static void showInterstitial(int placement) { Debug.Log("[ads] showInterstitial " + placement); lastInterstitial = DateTime.Now; }

	public static bool GameDurationIsGreaterThan(float s) { return fGameDuration > s; }
	public static bool GameDurationIsLessThan(float s) { return fGameDuration < s; }
	public static bool HasPassedMoreThanSinceLastIntersitital(float s) { return Since(lastInterstitial ?? appStart) > s; }
	public static bool HasPassedMoreTimeSinceAppStart(float s) { return Since(appStart) > s; }
	public static bool HasPassedMoreTimeSinceInstall(int days)
	{
		DateTime install = LoadDate("INSTALL_DATE");
		if (install == DateTime.MinValue) SaveDate("INSTALL_DATE", install = DateTime.Now);
		return Since(install) > days * 86400.0;
	}
	public static bool HasPassedMoreSinceLastVideoViewed(int seconds) { return Since(dateViewVideoForDrink > dateViewVideoForCup ? dateViewVideoForDrink : dateViewVideoForCup) > seconds; }
	public static void SaveDateVideoDrink() { SaveDate("DATE_VIDEO_DRINK", dateViewVideoForDrink); }
	public static void SaveDateVideoCup() { SaveDate("DATE_VIDEO_CUP", dateViewVideoForCup); }

	static double Since(DateTime t) { return (DateTime.Now - t).TotalSeconds; }
	static DateTime LoadDate(string key)
	{
		DateTime d;
		return DateTime.TryParse(PlayerPrefs.GetString(key, ""), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d) ? d : DateTime.MinValue;
	}
	static void SaveDate(string key, DateTime d) { PlayerPrefs.SetString(key, d.ToString("o", CultureInfo.InvariantCulture)); }
}

public static class AdVideoManager
{
	public static bool isAwardedVideoAvailable() { return true; }
	/// <summary>Answers at once as watched: callback("video", 1).</summary>
	public static void ShowAwardedVideo(Action<string, int> callback)
	{
		Debug.Log("[ads] ShowAwardedVideo (watched)");
		if (callback != null) callback("video", 1);
	}
	public static void ShowInterstitialVideo() { Debug.Log("[ads] ShowInterstitialVideo"); AdsManager.lastInterstitial = DateTime.Now; }
}
