// Stand-in for the Soomla sign-in plugin: every login succeeds; stories go to the engine log.
using UnityEngine;

namespace Soomla.Profile
{
	public class SoomlaProfile
	{
		public static void Initialize()
		{
		}

		public static void Login(Provider provider, string payload = "", Reward reward = null)
		{
			ProfileEvents.OnLoginFinished(new UserProfile { Provider = provider }, payload);
		}

		public static void UpdateStory(Provider provider, string message, string name, string caption, string description,
			string link, string pictureUrl, string payload = "", Reward reward = null)
		{
			Engine.Log("story: " + provider + ": " + message + " | " + name + " | " + caption + " | " + description
				+ " | " + link + " | " + pictureUrl);
		}
	}
}
