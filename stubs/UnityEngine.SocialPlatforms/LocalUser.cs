// Stand-in for Unity's social platform API (not the real library): the one local user, who is always
// let in.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	internal class LocalUser : ILocalUser
	{
		internal bool authenticated;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null)
				callback(true);
		}
	}
}
