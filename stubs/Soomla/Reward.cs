// Stand-in for the Soomla reward type: an empty type (src only passes null).
namespace Soomla
{
	public class Reward
	{
	}
}
