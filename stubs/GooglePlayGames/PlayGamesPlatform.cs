// Stand-in for the Google Play Games plugin for Unity (not the real library): activating it makes the
// local stand-in Social's platform.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		internal static bool debugLog;

		public static bool DebugLogEnabled { set { debugLog = value; } }

		public static PlayGamesPlatform Activate()
		{
			UnityEngine.Social.platform = "Google Play Games";
			if (debugLog)
				UnityEngine.Debug.Log("[Play Games] activated");
			return instance;
		}
	}
}
