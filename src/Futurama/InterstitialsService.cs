/*
 * Runs the main interstitial slot on the shared interstitial base. Each impression is reported to
 * TrackingService as a start ad event and an end ad event. TrackStart and TrackEnd keep two
 * timestamps, _adStarted and _adFinished, where DateTime.MinValue means unset. Track reads these
 * timestamps to add the current ad duration and the gap since the previous impression. The
 * expected order is start, then end: start measures the gap from the last finish and then clears
 * it, while end stamps the finish, sends, and then clears the start. lastImpression is exposed
 * separately and changes only when an ad finishes.
 */
using Fyber;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Awake fetches TrackingService with GetComponent, so this attribute has Unity add that
    /// component to the GameObject.
    /// </summary>
    [RequireComponent(typeof(TrackingService))]
    public class InterstitialsService : BaseInterstitialsService,IInterstitialsService
    {
        private const string TRACKING_PROVIDER_MOPUB = "MoPub";

        public System.DateTime lastImpression
        {
            get;
            private set;
        }

        protected override string _adUnitId
        {
            get
            {
                if (DeviceInfo.type == DeviceInfo.DeviceType.Tablet)
                {
                    return "YOUR_INTERSTITIAL_TABLET_AD_UNIT_ID";
                }
                else
                {
                    return "YOUR_INTERSTITIAL_PHONE_AD_UNIT_ID";
                }
            }
        }

        protected override float _retryDelay { get { return 114; } }

        private TrackingService _trackingService;

        private int _timeSinceLastImpressionSeconds;

        private System.DateTime _adStarted = System.DateTime.MinValue;
        private System.DateTime _adFinished = System.DateTime.MinValue; 

        protected override void Awake()
        {
            base.Awake();

            _trackingService = GetComponent<TrackingService>();

            // Starts lastImpression one day before now, so before any ad is shown it reads as a
            // day old rather than as DateTime's default.
            lastImpression = Time.UtcNow().Subtract(new System.TimeSpan(1, 0, 0, 0));
        }

        protected override void OnStartShowingInterstitial()
        {
            TrackStart(TRACKING_PROVIDER_MOPUB);
        }

        protected override void OnFinishedShowingInterstitial()
        {
            lastImpression = Time.UtcNow();
            TrackEnd(TRACKING_PROVIDER_MOPUB);
        }

        private void TrackStart(string provider)
        {
            _adStarted = Time.UtcNow();

            if (_adFinished != System.DateTime.MinValue)
            {
                // For example, a finish at 10:00:00 and the next start at 10:02:30 give 150
                // seconds. The int cast truncates fractional seconds.
                _timeSinceLastImpressionSeconds = (int) (_adStarted - _adFinished).TotalSeconds;
            }
            else
            {
                _timeSinceLastImpressionSeconds = 0;
            }

            // With the finish time cleared, Track skips the duration field on the start event,
            // because only one of the two stamps is set.
            _adFinished = System.DateTime.MinValue;

            TrackingCall.AdData adData = new TrackingCall.AdData();
            adData.userEvent = TrackingCall.AdData.UserEventId.Start;
            adData.provider = provider;

            Track(adData);
        }

        private void TrackEnd(string provider)
        {
            _adFinished = Time.UtcNow();

            TrackingCall.AdData adData = new TrackingCall.AdData();
            adData.userEvent = TrackingCall.AdData.UserEventId.End;
            adData.provider = provider;

            Track(adData);

            // Cleared only after Track, so the end event still carries the duration. For example,
            // a start at 10:00:00 and an end at 10:00:31 send 31.
            _adStarted = System.DateTime.MinValue;
        }

        private void Track(TrackingCall.AdData data)
        {
            data.origin = TrackingEnumsMapping.AdTypeOrigin.Level.ToString();
            data.adType = TrackingCall.AdData.AdTypeId.Interstitial;

            // A duration is added only when both stamps are set, which in the start-then-end order
            // happens only on the end event.
            if (_adStarted != System.DateTime.MinValue && _adFinished != System.DateTime.MinValue)
            {
                data.currentAdDurationSeconds = (int) (_adFinished - _adStarted).TotalSeconds;
            }

            // A zero gap leaves timeSinceLastImpression unset. This includes the very first
            // impression and any gap under one second.
            if (_timeSinceLastImpressionSeconds > 0)
            {
                data.timeSinceLastImpression = _timeSinceLastImpressionSeconds;
            }

            _trackingService.TrackAd(data);
        }

        void IInterstitialsService.Show (System.Action onFinish, bool useDefaultLoadingscreenBehaviour)
        {
            Show (onFinish, useDefaultLoadingscreenBehaviour);
        }

        bool IInterstitialsService.shouldRequestContent
        {
            set { shouldRequestContent = value; }
            get { return shouldRequestContent; }
        }

        bool IInterstitialsService.contentAvailable
        {
            get{ return contentAvailable; }
        }
    }
}
