/*
 * Wraps the Helpshift SDK for FAQs, conversations, push handling and the unread notification
 * count. Init must run first: it caches the SDK instance, sets the language and sends campaign
 * properties taken from the tracking service. Until then the show, language and push methods do
 * nothing or log an error. Update polls the count every few seconds, and the SDK's count callbacks
 * feed the same path; the signal is dispatched only when the count changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Alsanor.Coroutines;
using Helpshift;
using Helpshift.Campaigns;
using VoxelBusters.NativePlugins;
using Alsanor.Services.RemoteConfig;

namespace Alsanor.Futurama {
	public class HelpshiftService : MonoBehaviour, IHelpshiftService {
		public HelpshiftNotificationCountUpdatedSignal helpshiftNotificationCountUpdatedSignal { private get; set; }

		public int notificationCount { get; private set; }
		public bool receivedNotification { get; set; }

		// Helpshift API key
		public const string API_KEY = "YOUR_HELPSHIFT_API_KEY";

		// Helpshift Domain
		public const string DOMAIN = "support-desk.example";

		//Helpshift APP_ID for iOS
		public const string APP_ID_IOS = "YOUR_HELPSHIFT_APP_ID_IOS";

		//Helpshift APP_ID for Android
		public const string APP_ID_ANDROID = "YOUR_HELPSHIFT_APP_ID_ANDROID";

		// Android
		private const string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";

		/// <summary>
		/// Polling period in seconds for the notification count in Update.
		/// </summary>
		private const float NOTIFICATION_UPDATE_INTERVALL = 3.3f;

		private HelpshiftSdk _support = null;
		private float _timeSinceLastNotificationCountUpdate = 0f;
		private TrackingService _trackingService;
		
		void Awake() {
			_trackingService = GetComponent<TrackingService>();
		}

        public void DidFinishRegisterForRemoteNotificationEvent(string deviceToken) {
            // Fetches the instance directly instead of using _support, so token registration does
            // not depend on Init having run.
            HelpshiftSdk support = HelpshiftSdk.getInstance();
            if(support != null && !string.IsNullOrEmpty(deviceToken)) {
                Log.InfoFormat("HELPSHIFT: REGISTERING FOR PUSH NOTIFICATIONS WITH DEVICE TOKEN {0}", deviceToken);
                support.registerDeviceToken(deviceToken);
            } else {
                Log.Error("HELPSHIFT: FAILED TO REGISTER FOR PUSH NOTIFICATIONS", string.Empty);
            }
        }

		public void Init(IUser user) {
			_support = HelpshiftSdk.getInstance();
			_timeSinceLastNotificationCountUpdate = 0f;

			if(_support != null) {
				// A null user falls back to English.
				_support.setSDKLanguage(user == null ? "en" : user.language);
			} else {
				Log.Error("HELPSHIFT SERVICE : INITIALIZATION FAILED", string.Empty);
			}

			HelpshiftCampaigns support = HelpshiftCampaigns.getInstance ();
			if (support != null) {
				// Campaign properties are sent only once per Init, so they reflect the state at
				// that moment.
				support.AddProperty ("last_login", DateTime.Now);
				support.AddProperty ("last_purchase", _trackingService.lastPurchaseDate);
				support.AddProperty ("level_pit", _trackingService.levelAtSessionStart);
				support.AddProperty ("buyer", _trackingService.playerIsPayer);
				support.AddProperty ("FB_logged_in", !string.IsNullOrEmpty (_trackingService.FBId));
			}
		}

		public void ShowFAQ() {
			if(_support != null) {
				UpdateMetaData();
				_support.showFAQs();
			}
		}

		public void ShowFeedback() {
			if(_support != null) {
				// Passing true adds the feedback filter tag, which separates conversations from
				// FAQ views.
				UpdateMetaData(true);
                // Asks the SDK to hide the name and email fields in the conversation form.
                var config = new Dictionary<string, object>() { { "hideNameAndEmail", "yes" } };
				_support.showConversation(config);
			}
		}

		public void SetLanguage(string langCode) {
			if(_support != null) {
				_support.setSDKLanguage(langCode);
			} else {
				Log.Error("HELPSHIFT SERVICE : NOT INITIALIZED", string.Empty);
			}
		}

		public void DidReceiveHelpshiftNotification(CrossPlatformNotification notification) {
			Log.Info("HELPSHIFT SERVICE: RECEIVED NOTIFICATION");
			// The flag is set before the initialization check, so it is recorded even when
			// _support is null.
			receivedNotification = true;
			if(_support == null) {
				Log.Error("HELPSHIFT SERVICE : NOT INITIALIZED", string.Empty);
				return;
			}
			// The issue id and app name are taken from the Android properties of the notification.
			_support.handlePushNotification(new Dictionary<string, object>() {
				{ "origin", "helpshift" },
				{ "issue_id", notification.AndroidProperties.Tag },
				{ "alert", notification.AlertBody },
				{ "app_name", notification.AndroidProperties.ContentTitle }
			});
		}


        void UpdateMetaData(bool isFeedback = false) {
            // Ties the Helpshift user to the SBS user id of the current authentication context.
            _support.setUserIdentifier(Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
			var util = new Dictionary<string, object> ();
			var tags = new List<string>();
			if (isFeedback) {
				tags.Add ("feedback_filter_futurama");
			}
			// Payers get a paid tag and a spend entry. For example, 4.99 spent gives "4.99 USD".
			if (_trackingService != null && _trackingService.playerIsPayer) {
				tags.Add ("paid");
				util.Add ("Spend", string.Format ("{0} USD", _trackingService.amountDollarsSpent));
			}

			util.Add ("hs-tags", tags.ToArray ());
			_support.updateMetaData (util);
		}

		public void Update() {
			_timeSinceLastNotificationCountUpdate += Time.deltaTime;
			if(_timeSinceLastNotificationCountUpdate > NOTIFICATION_UPDATE_INTERVALL) {
				// The timer is reset to zero rather than reduced by the interval, so overshoot is
				// dropped. For example, 3.35 seconds accumulated becomes 0, not 0.05.
				_timeSinceLastNotificationCountUpdate = 0f;

                if (_support != null) {
				    var coldStart = false;
				    // Passes coldStart as false.
				    int newCount = _support.getNotificationCount(coldStart);
				    UpdateNotificationCount(newCount);
			    }
            }
		}

		private void UpdateNotificationCount(int newNotificationCount) {
			// Comparing against the stored count keeps repeated polls from dispatching the same
			// value.
			if(newNotificationCount != notificationCount) {
				notificationCount = newNotificationCount;
				BroadcastNotificationCountUpdated();
			}
		}

		// -------------------Callback methods for plugin connectors -------------------------

		// Callback for asynchronous call 'helpshift.getNotificationCount()'. This is an optional callback method.
		// Please ensure name of this method is unchanged
		public void didReceiveNotificationCount(string count) {
			int newCount = 0;
			// Strings that cannot be parsed are ignored, and the previous count stays.
			if (int.TryParse(count, out newCount)) {
				UpdateNotificationCount(newCount);
			}
		}

		// Callback for asynchronous call 'helpshift.getNotificationCount()'. This is an optional callback method.
		// Please ensure name of this method is unchanged
		public void didReceiveInAppNotificationCount(string count) { 
			didReceiveNotificationCount(count);
		}

		// ---------------- End ------------------

		void BroadcastNotificationCountUpdated() {
			// The signal is injected from outside; without it, the count is only updated locally.
			if(helpshiftNotificationCountUpdatedSignal != null) {
				helpshiftNotificationCountUpdatedSignal.Dispatch(notificationCount);
			}
		}
	}
}
