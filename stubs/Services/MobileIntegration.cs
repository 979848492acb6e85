// Stand-in for the native mobile bridge: analytics events, local notifications, Google Play Games and achievements.
using UnityEngine;

public static class mobileIntegration
{
	static bool signedInGames;

	public static void trackEvent(string category, string action, string label, long value) { Debug.Log("[analytics] trackEvent " + category + " / " + action + " / " + label + " / " + value); }
	public static void createNotification(string title, string text, int delayMs, string id) { Debug.Log("[notification] createNotification " + id + " in " + delayMs + " ms: " + title + " - " + text); }
	/// <summary>False until signInGames() is called in this run. Asked every frame by the stats screen, so not logged.</summary>
	public static bool isLoggedGames() { return signedInGames; }
	public static void signInGames() { Debug.Log("[games] signInGames"); signedInGames = true; }
	public static void showLeaderboardsGames(string id) { Debug.Log("[games] showLeaderboardsGames " + id); }
	public static void sendScoreGame(int score, string leaderboardId) { Debug.Log("[games] sendScoreGame " + score + " to " + leaderboardId); }
	public static void setLogroMobile(string code) { Debug.Log("[achievements] setLogroMobile " + code); }
	public static void addLogroMobile(string code, int value) { Debug.Log("[achievements] addLogroMobile " + code + " +" + value); }
}
