// Stand-in for Unity's Social API (not the real library): a local platform that keeps the achievement
// progress reported, whichever platform was activated.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		// "Local" until PlayGamesPlatform.Activate makes it "Google Play Games".
		internal static string platform = "Local";

		internal static readonly LocalUser user = new LocalUser();

		// The highest progress reported per achievement id (100 is unlocked).
		internal static readonly Dictionary<string, double> progressById = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double before;
			if (!progressById.TryGetValue(achievementID, out before) || progress > before)
				progressById[achievementID] = progress;
			if (callback != null)
				callback(true);
		}

		public static void ShowAchievementsUI()
		{
			Console.WriteLine("[" + platform + " achievements] " + progressById.Count + " reported");
			foreach (KeyValuePair<string, double> achievement in progressById)
				Console.WriteLine("  " + achievement.Key + ": " + achievement.Value);
		}

		internal static void Reset()
		{
			platform = "Local";
			user.authenticated = false;
			progressById.Clear();
			GooglePlayGames.PlayGamesPlatform.debugLog = false;
		}
	}
}
