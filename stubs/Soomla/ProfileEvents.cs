// Stand-in for the Soomla profile events: the login callbacks SocialShare subscribes to.
using System;

namespace Soomla.Profile
{
	public class ProfileEvents
	{
		public static Action<UserProfile, string> OnLoginFinished = delegate {};
		public static Action<Provider, string, string> OnLoginFailed = delegate {};
	}
}
