// Stand-in for the Chartboost SDK (not the real library): interstitials are marked cached, and showing
// one logs it and counts it.
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		internal static int interstitialsShown;

		public static void cacheInterstitial(CBLocation location) { cached.Add(location); }

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

		// Shows one whether cached or not (the SDK would load it first); the cache is then used up.
		public static void showInterstitial(CBLocation location)
		{
			UnityEngine.Debug.Log("[Chartboost] interstitial shown at " + location);
			interstitialsShown++;
			cached.Remove(location);
		}

		internal static void Reset()
		{
			cached.Clear();
			interstitialsShown = 0;
		}
	}
}
