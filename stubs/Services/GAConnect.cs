// Stand-in for the Google Analytics screen tracker.
using UnityEngine;

public static class GAConnect
{
	public static void trackPage(string page) { Debug.Log("[analytics] trackPage " + page); }
}
