/*
 * Shows Unity Ads: a plain ad on the Update after showInterstitial is set, and a rewarded video on
 * ShowUnityAd, each only if an ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CamController : MonoBehaviour {

    public bool showInterstitial;

    void Update()
    {
        if (showInterstitial)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            // A missed ad is dropped.
            showInterstitial = false;
        }
    }

    public void ShowUnityAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo");
        }
    }

    public bool GetIsUnityAdReady()
    {
        return Advertisement.IsReady();
    }
}
