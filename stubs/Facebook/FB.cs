// Stand-in for the Facebook SDK for Unity (not the real library): one local user logs in at once with
// the permissions asked, and the Graph API keeps scores in memory.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		internal const string LocalUserId = "100000000000001";
		internal const string LocalUserName = "Local Player";

		internal class Score
		{
			internal string userId, userName;
			internal long score;
		}

		// Every stored score, in the order first stored; tests may add other users' scores.
		internal static readonly List<Score> scores = new List<Score>();

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("[Facebook] app activated"); }

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn(permissions, callback);
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		/// <summary>
		/// The answer comes from the in-memory scores before this returns, unlike the SDK, which
		/// sends the request to the Graph API.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
		{
			Result result = Answer(query, method, formData);
			if (callback != null)
				callback(result);
		}

		internal static void Reset()
		{
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
			scores.Clear();
		}

		/// <summary>
		/// Every asked permission is granted at once with no login dialog, unlike the SDK, which
		/// asks the user to log in.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			List<string> granted = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions.ToList() : new List<string>();
			granted.AddRange((permissions ?? new string[0]).Where(p => !granted.Contains(p)).Distinct());
			AccessToken.CurrentAccessToken = new AccessToken(LocalUserId, granted);
			if (callback != null)
				callback(new Result(new Dictionary<string, object> { { "user_id", LocalUserId } }));
		}

		// GET /<app>/scores, POST /me/scores {score} and GET /<id>/picture; anything else is an error.
		static Result Answer(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			if (!IsLoggedIn)
				return new Result(null, "Not logged in");
			string[] path = query.Split('?')[0].Trim('/').Split('/');
			string me = AccessToken.CurrentAccessToken.UserId;
			string text;
			long value;
			if (path.Length == 2 && path[1] == "scores" && method == HttpMethod.GET)
				return new Result(new Dictionary<string, object> { { "data", ScoreData() } });
			if (path.Length == 2 && path[1] == "scores" && method == HttpMethod.POST && (path[0] == "me" || path[0] == me)
				&& formData != null && formData.TryGetValue("score", out text) && long.TryParse(text, out value))
			{
				Score mine = scores.FirstOrDefault(s => s.userId == me);
				if (mine == null)
					scores.Add(mine = new Score { userId = me, userName = LocalUserName });
				mine.score = value;
				return new Result(new Dictionary<string, object> { { "success", true } });
			}
			if (path.Length == 2 && path[1] == "picture" && method == HttpMethod.GET)
				return new Result(new Dictionary<string, object>(), null, new Texture2D(100, 100));
			return new Result(null, "The stand-in Graph API does not answer " + method + " " + query);
		}

		// Best first: [{"score": long, "user": {"name": string, "id": string}}, ...]
		static List<object> ScoreData()
		{
			return scores.OrderByDescending(s => s.score).Select(s => (object)new Dictionary<string, object> {
				{ "score", s.score },
				{ "user", new Dictionary<string, object> { { "name", s.userName }, { "id", s.userId } } },
			}).ToList();
		}
	}
}
