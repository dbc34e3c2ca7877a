// Stand-in for the Soomla social provider: FACEBOOK, named "facebook".
namespace Soomla.Profile
{
	public class Provider
	{
		public static readonly Provider FACEBOOK = new Provider("facebook");

		string name;

		Provider(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
