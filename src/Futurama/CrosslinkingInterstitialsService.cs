/*
 * Gives the shared interstitial base the settings for the cross-promotion slot: an ad unit id
 * chosen by device type, a 60-second retry delay and a language keyword. The show, finish and
 * click hook overrides each send one event through Track. Track uses the TrackingService that
 * Awake fetches, so it relies on Awake having run first. The explicit
 * ICrosslinkingInterstitialsService members forward to the base-class Show, shouldRequestContent
 * and contentAvailable.
 */
using Fyber;
using UnityEngine;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
    public class CrosslinkingInterstitialsService : BaseInterstitialsService, ICrosslinkingInterstitialsService
    {
        private TrackingService _trackingService;

        /// <summary>
        /// The value can only be set from outside. Keywords reads it, so it must be assigned before
        /// Keywords is evaluated.
        /// </summary>
        public IUser user
        {
            set;
            private get;
        }

        protected override string _adUnitId
        {
            get
            {
                // Tablets get one ad unit id, and every other device type gets the other.
                if (DeviceInfo.type == DeviceInfo.DeviceType.Tablet)
                {
                    return "YOUR_CROSSLINK_TABLET_AD_UNIT_ID";
                }
                else
                {
                    return "YOUR_CROSSLINK_PHONE_AD_UNIT_ID";
                }
            }
        }

        protected override float _retryDelay { get { return 60; } }

        protected override string Keywords
        {
            get
            {

                // Falls back to "en" while the user's language is still the unset marker. For
                // example, a user with language "de" produces the keyword string "language:de".
                string lang = user.language != Alsanor.Futurama.LocalizationService.NO_LANGUAGE_SET ? user.language : "en";

                return string.Format("language:{0}",lang);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // base.Awake runs first. GetComponent only finds a TrackingService on this same
            // GameObject.
            _trackingService = GetComponent<TrackingService>();
        }

        protected override void OnStartShowingInterstitial()
        {
            Track("GetMoreLives", "EventShowAlsanorNetwork");
        }

        protected override void OnFinishedShowingInterstitial()
        {
            Track("AlsanorNetworkInterstitial", "EventButtonBack");
        }

        protected override void OnInterstitialClicked()
        {
            Track("AlsanorNetworkInterstitial", "EventApplicationClosed");
        }

        /// <summary>
        /// Each event is sent under "Alsanor_network", with the two sub types as "st1" and "st2".
        /// </summary>
        private void Track(string subType1, string subType2)
        {
            _trackingService.TrackEvent(
                    "Alsanor_network",
                    new System.Collections.Generic.Dictionary<string, object>
                        {
                            { "st1", subType1 },
                            { "st2", subType2 }
                        }
                    );
        }

        /// <summary>
        /// Explicit implementation, so callers holding the interface reach the base Show with the
        /// same arguments.
        /// </summary>
        void ICrosslinkingInterstitialsService.Show (System.Action onFinish, bool useDefaultLoadingscreenBevhaviour)
        {
            Show (onFinish, useDefaultLoadingscreenBevhaviour);
        }

        bool ICrosslinkingInterstitialsService.shouldRequestContent
        {
            set { shouldRequestContent = value; }
            get { return shouldRequestContent; }
        }

        bool ICrosslinkingInterstitialsService.contentAvailable
        {
            get{ return contentAvailable; }
        }
    }
}
