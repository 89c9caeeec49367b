using UnityEngine;

public class CallAdMob : MonoBehaviour {

    void OnEnable()
    {
        AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
    }


    void OnDisable()
    {
        AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
    }


    /// <summary>
    /// Toggling visibility makes the plugin lay the banner out again after each ad load.
    /// </summary>
    void receivedAdEvent()
    {
        // The ad will have no height on its first load, we need to reposition the ad every
        // time we get an ad event to fix this frame of bad spacing.
        AdMobAndroid.hideBanner(true);
        AdMobAndroid.hideBanner(false);
    }
	// Use this for initialization
	void Awake () 
    {
        
	}

	/// <summary>
	/// The shared ad unit id must be passed to init before any banner or interstitial is created.
	/// </summary>
	void Start () 
	{
		// We must pass the top level Ad Unit Id into the init method in order to have banners and interstitals
		AdMobAndroid.init( "YOUR_ADMOB_BANNER_AD_UNIT_ID" );
		AdMobAndroid.createBanner( AdMobAndroidAd.SmartBanner, AdMobAdPlacement.BottomCenter );
	}
	// Update is called once per frame
	void Update () 
    {
        
	}
}
