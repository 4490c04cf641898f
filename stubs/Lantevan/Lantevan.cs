// Stand-in for the ad settings and analytics services the game reports to (Lantevan.Transport).
// No network: the ad settings hold what the services would have answered, and events are logged.
using UnityEngine;

namespace Lantevan.Transport
{
	public static class FTAdSetting
	{
		// The ad server's cut-off answer: null until a test sets it.
		public static string cutoff;
		// A purchase stand-in answers unpaid; only a test's own call sets it.
		public static bool adsRemovePurchased;
	}

	public static class ThirdPartUtil
	{
		public static void CountlyEvent(string name)
		{
			Debug.Log("CountlyEvent:" + name);
		}

		public static void CountlyEvent(string name, string key, string value)
		{
			Debug.Log("CountlyEvent:" + name + " " + key + "=" + value);
		}

		public static void CountlyEvent(string name, double value)
		{
			Debug.Log("CountlyEvent:" + name + " " + value);
		}

		public static void AdxEvent(string price)
		{
			Debug.Log("AdxEvent:" + price);
		}
	}
}
