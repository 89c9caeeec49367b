// Stand-in for the AdMob Android plug-in: no ads are served. A created banner loads at once and
// raises receivedAdEvent; each change of what is shown is printed; an interstitial is ready after
// a request until it is shown.
using System;

public enum AdMobAndroidAd
{
    SmartBanner
}

public enum AdMobAdPlacement
{
    BottomCenter,
    MiddleCenter
}

public static class AdMobAndroidManager
{
    public static event Action receivedAdEvent;

    internal static void Received()
    {
        receivedAdEvent?.Invoke();
    }
}

public static class AdMobAndroid
{
    static AdMobAdPlacement? banner;

    static bool hidden, ready;

    static string shown = "no banner";

    static void Show(string now)
    {
        if (now != shown)
        {
            shown = now;
            Console.WriteLine("AdMob: " + now);
        }
    }

    static void ShowBanner()
    {
        Show(banner == null ? "no banner" : hidden ? "banner hidden" : "banner at " + banner);
    }

    public static void init(string publisherId)
    {
    }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        banner = placement;
        hidden = false;
        ShowBanner();
        AdMobAndroidManager.Received();
    }

    public static void hideBanner(bool shouldHide)
    {
        hidden = shouldHide;
        ShowBanner();
    }

    public static void destroyBanner()
    {
        banner = null;
        ShowBanner();
    }

    public static void requestInterstital(string interstitialUnitId)
    {
        ready = true;
    }

    public static bool isInterstitalReady()
    {
        return ready;
    }

    public static void displayInterstital()
    {
        if (ready)
        {
            ready = false;
            Console.WriteLine("AdMob: interstitial shown");
        }
    }
}
