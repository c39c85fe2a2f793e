/*
 * Unity component that drives rewarded video ads through the Fyber plugin as a small state
 * machine, dispatching each state change on an injected signal. Init starts the SDK with the user
 * id and stores a device blacklist. Refresh requests a rewarded video unless the device is
 * blacklisted or a request is already pending. Plugin callbacks, subscribed while the component is
 * enabled, store an available ad and move the state through availability, playback result and
 * currency award. ShowAd plays the stored ad once. The reward callback given to ShowAd is invoked
 * when the currency response arrives and is then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using FyberPlugin;

namespace Alsanor.Futurama
{
    public class VideoAdsService : MonoBehaviour, IVideoAdsService
    {
        #region Member Variables
        public enum State
        {
            Idle,
            RefreshingOffers,
            OffersAvailable,
            OffersUnavailable,
            EngagingOffer,
            AbortedOffer,
            CompletedOffer,
            RequestingCurrency,
            AwardedCurrency,
            Error,
            DeviceBlacklisted
        }

        /// <summary>
        /// OnAdFinished compares AdResult.Message against these values to tell a completed video
        /// from one that was closed early.
        /// </summary>
        private const string RESULT_CLOSE_FINISHED = "CLOSE_FINISHED";
        private const string RESULT_CLOSE_ABORTED = "CLOSE_ABORTED";
        private const string RESULT_ERROR = "ERROR";
        private const string APP_ID = "YOUR_FYBER_APP_ID";
        private const string SECURITY_TOKEN = "YOUR_FYBER_SECURITY_TOKEN";
        /// <summary>
        /// OnNativeError logs the collected messages once the counter exceeds this value, which
        /// happens on the sixth error, and then resets.
        /// </summary>
        private const int FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH = 5;

        private FyberPlugin.Settings _settings;
        private Ad _videoAd;
        /// <summary>
        /// Starts at Idle, the enum's default, and changes only through SetState, which also
        /// broadcasts it.
        /// </summary>
        private State _state;
        private List<string> _deviceBlacklist;
        /// <summary>
        /// The reward callback passed to ShowAd. It is held until the currency response arrives and
        /// cleared after one use.
        /// </summary>
        private System.Action<string, int> _onReward;
        private bool _wasPaused;
        private int _fyberNativeExceptionCounter;
        private string _fyberNativeExceptionsMessages = string.Empty;
        #endregion

        #region Signals
        [Inject]
        public VideoAdsStatusUpdatedSignal videoAdsStatusUpdatedSignal { private get; set; }
        #endregion

        #region MonoBehaviour
        private void Start()
        {
            // Initialises the plugin on Android
            FyberAdColonyFix.AndroidInitializePlugin();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Set on both the pausing and the resuming call, so the next Update after either one
            // calls AndroidResume once.
            _wasPaused = true;
            //Pause the plugin on Android
            FyberAdColonyFix.AndroidPause();
        }

        private void Update()
        {
            if (_wasPaused)
            {
                _wasPaused = false;
                //Resume the plugin on Android
                FyberAdColonyFix.AndroidResume();
            }
        }

        private void OnEnable()
        {
            // Handlers are attached here and removed in OnDisable, so callbacks that arrive while
            // the component is disabled change nothing.
            FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;
            FyberCallback.RequestFail += OnRequestFail;
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;
            FyberCallback.NativeError += OnNativeError;
            FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
        }

        private void OnDisable()
        {
            FyberCallback.AdAvailable -= OnAdAvailable;
            FyberCallback.AdNotAvailable -= OnAdNotAvailable;
            FyberCallback.RequestFail -= OnRequestFail;
            FyberCallback.AdStarted -= OnAdStarted;
            FyberCallback.AdFinished -= OnAdFinished;
            FyberCallback.NativeError -= OnNativeError;
            FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
        }
        #endregion

        #region Public Methods
        public void Init(List<string> deviceBlacklist) {
            Log.Debug("VIDEO ADS : INIT");
            SetState(State.Idle);
            _deviceBlacklist = deviceBlacklist;

            // The SDK is started with the authenticated user's id. A null result is only logged,
            // and later calls still go ahead.
            _settings = FyberPlugin.Fyber
                .With(APP_ID)
                .WithUserId(Alsanor.Services.SBS.Authentication.GetUserContext().user_id)
                .WithSecurityToken(SECURITY_TOKEN)
                .Start();

            if (_settings != null)
            {
                // Turns off the SDK's own reward and completion notices; each Refresh call can
                // turn them on for its own request.
                _settings.NotifyUserOnReward(false);
                _settings.NotifyUserOnCompletion(false);
            } else {
                Log.Error("VIDEO ADS : INITIALISATION FAILED");
            }
        }

        public void Refresh(bool shouldNotifyUserOnReward = false) {
            // The blacklist is checked on every call, so a blacklisted device never sends a
            // request from here. Before Init, the list is null and the check is skipped.
            if (_deviceBlacklist != null && _deviceBlacklist.Contains(SystemInfo.deviceModel))
            {
                Log.Debug("VIDEO ADS : DON'T SHOW VIDEO ADS BECAUSE " + SystemInfo.deviceModel + " IS BLACKLISTED");
                SetState(State.DeviceBlacklisted);
            } else if (_state != State.RefreshingOffers) {
                Log.Debug("VIDEO ADS : REFRESH USING DEVICE " + SystemInfo.deviceModel);
                SetState(State.RefreshingOffers);
                // The same notify flag is passed to both the currency requester and the video
                // request.
                VirtualCurrencyRequester vcr = VirtualCurrencyRequester.Create().NotifyUserOnReward(shouldNotifyUserOnReward);
                RewardedVideoRequester.Create().NotifyUserOnCompletion(shouldNotifyUserOnReward).WithVirtualCurrencyRequester(vcr).Request();
            }
        }

        public void ShowAd(System.Action<string, int> onReward = null) {
            // Without a stored ad, nothing happens and onReward is not kept. The ad is cleared
            // after starting, so it plays once, and a new OnAdAvailable is needed before the next
            // ShowAd can play.
            if (_videoAd != null) {
                _onReward = onReward;
                _videoAd.Start();
                _videoAd = null;
            }
        }

        public State GetState() {
            return _state;
        }
        #endregion

        #region Private Methods - Callbacks
        private void OnAdAvailable(Ad ad)
        {
            // Ads of other formats are ignored, and any rewarded video already stored is kept.
            if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                //Store available video ad
                _videoAd = ad;

                SetState(State.OffersAvailable);
            }
        }

        private void OnAdNotAvailable(AdFormat adFormat)
        {
            if (adFormat == AdFormat.REWARDED_VIDEO)
            {
                SetState(State.OffersUnavailable);
            }
        }

        private void OnRequestFail(RequestError error)
        {
            Log.DebugFormat("VIDEO ADS : REQUEST FAILED {0}", error.Description);
            SetState(State.Error);
        }

        private void OnAdStarted(Ad ad)
        {
            if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                Log.Debug("VIDEO ADS : VIDEO AD STARTED");
            }
        }

        private void OnAdFinished(AdResult result)
        {
            if (result.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                Log.DebugFormat("VIDEO ADS : AD FINISHED WITH RESULT {0}", result.Message);

                // An OK status still needs a known close message: CLOSE_FINISHED marks the offer
                // completed, CLOSE_ABORTED marks it aborted, and anything else becomes Error.
                if (result.Status == AdStatus.OK)
                {
                    switch (result.Message)
                    {
                        case RESULT_CLOSE_ABORTED:
                            SetState(State.AbortedOffer);
                            break;
                        case RESULT_CLOSE_FINISHED:
                            SetState(State.CompletedOffer);
                            break;
                        default:
                            Log.ErrorFormat("VIDEO ADS : ERROR PLAYING VIDEO - {0}", result.Message);
                            SetState(State.Error);
                            break;
                    }
                }
                else
                {
                    Log.ErrorFormat("VIDEO ADS : ERROR PLAYING VIDEO - {0}", result.Message);
                    SetState(State.Error);
                }
            }
        }

        public void OnCurrencyResponse(VirtualCurrencyResponse response)
        {
            Log.DebugFormat("VIDEO ADS : VIRTUAL CURRENCY RESPONSE RECEIVED, AMOUNT CURRENCY = {0}:{1}:{2}", response.CurrencyId, response.CurrencyName, response.DeltaOfCoins);
            // DeltaOfCoins is converted to an int for the callback, and the state is broadcast
            // before the callback runs.
            int amount = System.Convert.ToInt32(response.DeltaOfCoins);
            SetState(State.AwardedCurrency);

            // The callback is cleared after one call, so a later currency response without a new
            // ShowAd rewards nothing through it.
            if (_onReward != null)
            {
                _onReward(response.CurrencyId, amount);
                _onReward = null;
            }
        }

        public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
        {
            Log.ErrorFormat("VIDEO ADS : UNABLE TO AWARD CURRENCY - {0} / {1} / {2}", vcsError.Type, vcsError.Code, vcsError.Message);
            // Unless the device is blacklisted, the Refresh below moves straight on to
            // RefreshingOffers, so listeners see Error and then RefreshingOffers.
            SetState(State.Error);

            //Consume current offer and request a new one
            Refresh(false);
        }
        #endregion

        #region Private Methods
        private void SetState(State newState) {
            _state = newState;

            BroadcastState();
        }

        private void BroadcastState() {
            // Dispatching is skipped when no signal has been injected, but _state is still
            // updated.
            if (videoAdsStatusUpdatedSignal != null) {
                videoAdsStatusUpdatedSignal.Dispatch(_state);
            }
        }

        private void OnNativeError(string message)
        {
            _fyberNativeExceptionCounter++;
            // Each message is appended with a trailing space until the next flush clears the text.
            _fyberNativeExceptionsMessages += string.Format("{0} ", message);

            if (_fyberNativeExceptionCounter > FYBER_NATIVE_EXCEPTION_AMOUNT_FLUSH)
            {
                Log.WarningFormat("VIDEO ADS : {0} NATIVE EXCEPTIONS OCCURED: {1}", _fyberNativeExceptionCounter, _fyberNativeExceptionsMessages);
                _fyberNativeExceptionsMessages = string.Empty;
                _fyberNativeExceptionCounter = 0;
            }

            // Each native error sets Error, whether or not this call flushed the log.
            SetState(State.Error);
        }
        #endregion
    }
}
