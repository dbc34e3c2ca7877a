// Stand-in for the Soomla user profile: only its provider.
namespace Soomla.Profile
{
	public class UserProfile
	{
		public Provider Provider { get; set; }
	}
}
