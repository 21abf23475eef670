using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh world for each test: engine, prefs and the service stand-ins back at their start.</summary>
static class World
{
	public static void Fresh() {
		Engine.Reset();
		Social.Reset();
		Facebook.Unity.FB.Reset();
		ChartboostSDK.Chartboost.Reset();
		GoogleAnalytics.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
		UnityEngine.Purchasing.UnityPurchasing.Reset();
		// The store of an earlier launch is gone with it: each launch connects its own.
		typeof(IAPManager).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Debug.output = line => { };
	}

	public static void Start(int scene, int seed = 1) {
		Fresh();
		Host.output = System.IO.TextWriter.Null;
		Host.Start(scene, seed);
	}

	public static bool Reported(string achievement) {
		double progress;
		return Social.progressById.TryGetValue(achievement, out progress) && progress >= 100;
	}
}
