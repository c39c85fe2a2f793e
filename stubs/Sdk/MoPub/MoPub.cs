// Stand-in for the MoPub SDK for Unity (global MoPub and MoPubManager): an interstitial request fails to load, unless a test sets MoPub.testInterstitialAvailable.
using System;

public static class MoPub
{
    // Test hook, never set by the game: makes interstitial requests load.
    public static bool testInterstitialAvailable;

    // Answers at once through MoPubManager's events.
    public static void requestInterstitialAd(string adUnitId, string keywords = "")
    {
        if (testInterstitialAvailable)
        {
            MoPubManager.RaiseInterstitialLoaded(adUnitId);
        }
        else
        {
            MoPubManager.RaiseInterstitialFailed(adUnitId);
        }
    }

    // The interstitial is dismissed as soon as it is shown.
    public static void showInterstitialAd(string adUnitId)
    {
        MoPubManager.RaiseInterstitialDismissed(adUnitId);
    }
}

public static class MoPubManager
{
    public static event Action<string> onInterstitialLoadedEvent;
    public static event Action<string> onInterstitialFailedEvent;
    public static event Action<string> onInterstitialClickedEvent;
    public static event Action<string> onInterstitialDismissedEvent;

    internal static void RaiseInterstitialLoaded(string adUnitId)
    {
        if (onInterstitialLoadedEvent != null)
        {
            onInterstitialLoadedEvent(adUnitId);
        }
    }

    internal static void RaiseInterstitialFailed(string adUnitId)
    {
        if (onInterstitialFailedEvent != null)
        {
            onInterstitialFailedEvent(adUnitId);
        }
    }

    internal static void RaiseInterstitialDismissed(string adUnitId)
    {
        if (onInterstitialDismissedEvent != null)
        {
            onInterstitialDismissedEvent(adUnitId);
        }
    }
}
