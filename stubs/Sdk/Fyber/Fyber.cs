// Stand-in for the Fyber SDK for Unity (FyberPlugin): each request finds a rewarded video (on the next frame, as the SDK answers from its native side), which plays at once and closes as watched, and the currency answer grants what one watched video earns; a test may set RewardedVideoRequester.testNoAd.
using System;

namespace FyberPlugin
{
    public enum AdFormat
    {
        REWARDED_VIDEO,
    }

    public enum AdStatus
    {
        OK,
    }

    public class Fyber
    {
        private Fyber()
        {
        }

        /// <summary>
        /// The app id is ignored and nothing is started here, whereas the SDK starts its session
        /// for that app.
        /// </summary>
        public static Fyber With(string appId)
        {
            return new Fyber();
        }

        public Fyber WithUserId(string userId)
        {
            return this;
        }

        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public Settings Start()
        {
            return new Settings();
        }
    }

    public class Settings
    {
        internal Settings()
        {
        }

        /// <summary>
        /// The flag is ignored, so the user is never notified, whereas the SDK shows a notification
        /// on a reward when it is true.
        /// </summary>
        public Settings NotifyUserOnReward(bool notify)
        {
            return this;
        }

        public Settings NotifyUserOnCompletion(bool notify)
        {
            return this;
        }
    }

    public static class FyberLogger
    {
        /// <summary>
        /// Does nothing in this stub, whereas the SDK turns its log output on or off.
        /// </summary>
        public static void EnableLogging(bool enable)
        {
        }
    }

    // The Android plugin's life-cycle hooks: there is no plugin here.
    public static class FyberAdColonyFix
    {
        public static void AndroidInitializePlugin()
        {
        }

        public static void AndroidPause()
        {
        }

        public static void AndroidResume()
        {
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        /// <summary>
        /// RequestFail, NativeError and VirtualCurrencyError are never raised in this stub, while
        /// the SDK raises them when a request, its native side or a currency query fails.
        /// </summary>
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;
        public static event Action<string> NativeError;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;

        // The engine's frame loop, reset, drops the behaviours that listen here.
        static FyberCallback()
        {
            UnityEngine.FrameLoop.onReset += () =>
            {
                AdAvailable = null;
                AdNotAvailable = null;
                RequestFail = null;
                AdStarted = null;
                AdFinished = null;
                NativeError = null;
                VirtualCurrencySuccess = null;
                VirtualCurrencyError = null;
            };
        }

        internal static void OnAdAvailable(Ad ad)
        {
            if (AdAvailable != null)
            {
                AdAvailable(ad);
            }
        }

        internal static void OnAdNotAvailable(AdFormat format)
        {
            if (AdNotAvailable != null)
            {
                AdNotAvailable(format);
            }
        }

        internal static void OnAdStarted(Ad ad)
        {
            if (AdStarted != null)
            {
                AdStarted(ad);
            }
        }

        internal static void OnAdFinished(AdResult result)
        {
            if (AdFinished != null)
            {
                AdFinished(result);
            }
        }

        internal static void OnVirtualCurrencySuccess(VirtualCurrencyResponse response)
        {
            if (VirtualCurrencySuccess != null)
            {
                VirtualCurrencySuccess(response);
            }
        }
    }

    public class Ad
    {
        private readonly VirtualCurrencyRequester _currencyRequester;

        internal Ad(AdFormat format, VirtualCurrencyRequester currencyRequester)
        {
            AdFormat = format;
            _currencyRequester = currencyRequester;
        }

        public AdFormat AdFormat { get; private set; }

        // The ad plays to its end at once and closes as watched; the currency answer follows.
        public void Start()
        {
            FyberCallback.OnAdStarted(this);
            // The result is always OK with a watched close, whereas the SDK also reports other
            // outcomes, such as an error or a video the user closed early.
            FyberCallback.OnAdFinished(new AdResult(AdStatus.OK, "CLOSE_FINISHED", AdFormat));
            if (_currencyRequester != null)
            {
                FyberCallback.OnVirtualCurrencySuccess(VirtualCurrencyRequester.Earned());
            }
        }
    }

    public class AdResult
    {
        internal AdResult(AdStatus status, string message, AdFormat format)
        {
            Status = status;
            Message = message;
            AdFormat = format;
        }

        public AdStatus Status { get; private set; }

        public string Message { get; private set; }

        public AdFormat AdFormat { get; private set; }
    }

    public class RequestError
    {
        public string Description { get; private set; }
    }

    public class VirtualCurrencyResponse
    {
        public string CurrencyId { get; set; }

        public string CurrencyName { get; set; }

        public double DeltaOfCoins { get; set; }
    }

    public class VirtualCurrencyErrorResponse
    {
        public string Code { get; private set; }

        public string Message { get; private set; }

        public string Type { get; private set; }
    }

    public class VirtualCurrencyRequester
    {
        private VirtualCurrencyRequester()
        {
        }

        // One watched video earns one coin of the app's currency; the game's code decides what it grants.
        internal static VirtualCurrencyResponse Earned()
        {
            return new VirtualCurrencyResponse { CurrencyId = "coins", CurrencyName = "Coins", DeltaOfCoins = 1 };
        }

        public static VirtualCurrencyRequester Create()
        {
            return new VirtualCurrencyRequester();
        }

        public VirtualCurrencyRequester NotifyUserOnReward(bool notify)
        {
            return this;
        }
    }

    public class RewardedVideoRequester
    {
        // Test hook, never set by the game: makes a request find no rewarded video.
        public static bool testNoAd;

        private VirtualCurrencyRequester _currencyRequester;

        private RewardedVideoRequester()
        {
        }

        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public RewardedVideoRequester NotifyUserOnCompletion(bool notify)
        {
            return this;
        }

        public RewardedVideoRequester WithVirtualCurrencyRequester(VirtualCurrencyRequester requester)
        {
            _currencyRequester = requester;
            return this;
        }

        // Answers on the next frame: a rewarded video, unless a test set testNoAd.
        public void Request()
        {
            Ad ad = new Ad(AdFormat.REWARDED_VIDEO, _currencyRequester);
            UnityEngine.FrameLoop.NextFrame(() =>
            {
                if (testNoAd)
                {
                    FyberCallback.OnAdNotAvailable(AdFormat.REWARDED_VIDEO);
                }
                else
                {
                    FyberCallback.OnAdAvailable(ad);
                }
            });
        }
    }
}
