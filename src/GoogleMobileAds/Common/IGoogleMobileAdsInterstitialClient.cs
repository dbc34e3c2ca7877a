/*
 * Platform side of an interstitial ad: create it for an ad unit, load a request, ask IsLoaded,
 * show it and destroy it. SetInAppPurchaseParams hands over a purchase listener and an Android
 * key.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal interface IGoogleMobileAdsInterstitialClient
	{
		void CreateInterstitialAd(string adUnitId);
		void LoadAd(AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
		void DestroyInterstitial();
		void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
	}
}
