// Stand-in for the mobile ads plugin's ad request: an empty type (src's interfaces name it).
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}
}
