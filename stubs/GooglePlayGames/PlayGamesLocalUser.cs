// Stand-in for the Play Games local user: signing in always succeeds.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		bool signedIn;

		public bool authenticated {
			get { return signedIn; }
		}

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			if (callback != null)
				callback(true);
		}
	}
}
