// Stand-in for the mobile ads plugin's banner size: an empty type (src's interfaces name it).
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}
}
