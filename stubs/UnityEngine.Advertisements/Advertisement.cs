// Stand-in for Unity Ads (not the real library): an ad is always ready, and showing one answers at once
// with the result that a test chose (Finished by default).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		internal static ShowResult showResult = ShowResult.Finished;

		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("[Ads] " + placementId + " shown: " + showResult);
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(showResult);
		}

		internal static void Reset() { showResult = ShowResult.Finished; }
	}
}
