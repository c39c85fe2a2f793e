// Stand-in for the MoPub SDK for Unity (global MoPub and MoPubManager): each requested interstitial loads, and a shown one is dismissed on the next frame, as the SDK answers from its native side; a test may set MoPub.testNoInterstitial.
using System;

public static class MoPub
{
    // Test hook, never set by the game: makes interstitial requests fail to load.
    public static bool testNoInterstitial;

    // Answers at once through MoPubManager's events.
    public static void requestInterstitialAd(string adUnitId, string keywords = "")
    {
        if (testNoInterstitial)
        {
            MoPubManager.RaiseInterstitialFailed(adUnitId);
        }
        else
        {
            MoPubManager.RaiseInterstitialLoaded(adUnitId);
        }
    }

    // The interstitial shows with no art, and is dismissed on the next frame.
    public static void showInterstitialAd(string adUnitId)
    {
        UnityEngine.FrameLoop.NextFrame(() => MoPubManager.RaiseInterstitialDismissed(adUnitId));
    }
}

public static class MoPubManager
{
    public static event Action<string> onInterstitialLoadedEvent;
    public static event Action<string> onInterstitialFailedEvent;
    public static event Action<string> onInterstitialClickedEvent;
    public static event Action<string> onInterstitialDismissedEvent;

    // The engine's frame loop, reset, drops the behaviours that listen here.
    static MoPubManager()
    {
        UnityEngine.FrameLoop.onReset += () =>
        {
            onInterstitialLoadedEvent = null;
            onInterstitialFailedEvent = null;
            onInterstitialClickedEvent = null;
            onInterstitialDismissedEvent = null;
        };
    }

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
