// Stand-in for the Facebook SDK for Unity (not the real library): the token of the local user's login.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		internal AccessToken(string userId, List<string> permissions)
		{
			UserId = userId;
			Permissions = permissions;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public IEnumerable<string> Permissions { get; private set; }

		public string UserId { get; private set; }
	}
}
