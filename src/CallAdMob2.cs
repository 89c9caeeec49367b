/*
 * Sets up ads and, once the fish dies, shows an interstitial and the banner. Start is public
 * static so HUD.OnAgain can run it again. It initialises the ads, creates a hidden centred banner
 * and preloads an interstitial.
 */
using UnityEngine;

public class CallAdMob2 : MonoBehaviour {

	// Use this for initialization
	void Awake () 
    {
       
	}

    public static void Start()
    {
        AdMobAndroid.init("YOUR_ADMOB_BANNER_AD_UNIT_ID");

        AdMobAndroid.createBanner(AdMobAndroidAd.SmartBanner, AdMobAdPlacement.MiddleCenter);

        AdMobAndroid.requestInterstital("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");

        AdMobAndroid.hideBanner(true);

    }
	// Update is called once per frame
	void Update () 
    {

        if (FishControl.state == FishState.Death)
        {
            if (AdMobAndroid.isInterstitalReady())
            {
                AdMobAndroid.displayInterstital();
            }

            AdMobAndroid.hideBanner(false);
        }
        	
	}
}
