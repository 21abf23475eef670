// Stand-in for the Google Analytics plugin for Unity (not the real library): event hits are kept in a
// list and printed, nothing is sent.
using System;
using System.Collections.Generic;

public class GoogleAnalytics
{
	static readonly GoogleAnalyticsClient client = new GoogleAnalyticsClient();

	public static GoogleAnalyticsClient Client { get { return client; } }

	internal static void Reset() { client.hits.Clear(); }
}

public class GoogleAnalyticsClient
{
	internal readonly List<(string category, string action, string label, int value)> hits =
		new List<(string category, string action, string label, int value)>();

	public void SendEventHit(string category, string action, string label = "", int val = -1, bool trackLevelName = false)
	{
		hits.Add((category, action, label, val));
		Console.WriteLine("[Analytics] " + category + " / " + action + " / " + label + " / " + val);
	}
}
