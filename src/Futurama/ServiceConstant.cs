namespace Alsanor.Futurama
{
    /// <summary>
    /// Contains common constants.
    /// </summary>
    public static class ServiceConstant
    {
        /* DataBucket SBS created for this project.
        * SBS id should be hardcoded in App or set by build steps!!!!
        */

        #region Alsanor : SBS constants
        public const string SBS_ID_CI                 = "SBS_ID_CI_PLACEHOLDER";
		public const string SBS_ID_STAGING            = "SBS_ID_STAGING_PLACEHOLDER";
        public const string SBS_ID_PRODUCTION         = "SBS_ID_PRODUCTION_PLACEHOLDER";

        public const string SBS_PUBLIC_KEY_CI         = "SBS_PUBLIC_KEY_CI_PLACEHOLDER";
		public const string SBS_PUBLIC_KEY_STAGING    = "SBS_PUBLIC_KEY_STAGING_PLACEHOLDER";
        public const string SBS_PUBLIC_KEY_PRODUCTION = "SBS_PUBLIC_KEY_PRODUCTION_PLACEHOLDER";
		#endregion

		#region Alsanor : Play Store constants
		public const string GOOGLE_PLAY_STORE_PUBLIC_KEY = "GOOGLE_PLAY_STORE_PUBLIC_KEY_PLACEHOLDER";
		#endregion

        #region Alsanor : Info service constant(s)
        public static string sbsGameId
        {
            get
            {
#if UNITY_ANDROID || UNITY_IPHONE
				return SBS_ID_PRODUCTION;
#else
                return string.Empty;
#endif
            }
        }
        public const string TRACKING_HOST = "tracking.example/w";                    // no protocols , no ending slashes (send data as https)
        public const string TRACKING_HOST_TEST = "test.tracking.example/w";              // SBS development environment
        #endregion

        #region Alsanor : MOPUB interstitial ADS constants
        public const string MOPUB_INTERSTITIAL_ADUNIT_ID_PHONE = "MOPUB_INTERSTITIAL_ADUNIT_ID_PHONE_PLACEHOLDER";
        public const string MOPUB_INTERSTITIAL_ADUNIT_ID_TABLET = "MOPUB_INTERSTITIAL_ADUNIT_ID_TABLET_PLACEHOLDER";
        public const string MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_PHONE = "MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_PHONE_PLACEHOLDER";
        public const string MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_TABLET = "MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_TABLET_PLACEHOLDER";
        #endregion

        #region Alsanor : SBS Key Value store constants
        public const string SBS_KV_BUCKET_USER_DATA = "userData";
        public const string SBS_KV_BUCKET_COMMAND = "Command";
        public const string SBS_KV_TWITCHER_FEED = "twitcherFeed";
        #endregion

        #region Alsanor : Facebook configuration
        public const string FB_ID_CI = "FB_APP_ID_CI_PLACEHOLDER";

		public const string FB_ID_STAGING = "FB_APP_ID_STAGING_PLACEHOLDER";

		public const string FB_ID_PRODUCTION = "FB_APP_ID_PRODUCTION_PLACEHOLDER";

        public const string FB_API_VERSION = "v2.6";
        #endregion
	}
}
