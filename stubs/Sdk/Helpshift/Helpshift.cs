// Stand-in for the Helpshift SDK for Unity (Helpshift, Helpshift.Campaigns): support screens show nothing and there are never notifications.
using System;
using System.Collections.Generic;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        private static readonly HelpshiftSdk _instance = new HelpshiftSdk();

        private HelpshiftSdk()
        {
        }

        public static HelpshiftSdk getInstance()
        {
            return _instance;
        }

        public void install()
        {
        }

        public void setSDKLanguage(string language)
        {
        }

        public void setUserIdentifier(string userIdentifier)
        {
        }

        public void registerDeviceToken(string deviceToken)
        {
        }

        public void handlePushNotification(Dictionary<string, object> notification)
        {
        }

        /// <summary>
        /// Always 0 here, whatever isAsync is; the real SDK reports unread support messages.
        /// </summary>
        public int getNotificationCount(bool isAsync)
        {
            return 0;
        }

        /// <summary>
        /// Opens nothing, unlike the real SDK, which shows the support conversation screen.
        /// </summary>
        public void showConversation(Dictionary<string, object> configMap)
        {
        }

        public void showFAQs()
        {
        }

        public void updateMetaData(Dictionary<string, object> metaData)
        {
        }
    }
}

namespace Helpshift.Campaigns
{
    public class HelpshiftCampaigns
    {
        private static readonly HelpshiftCampaigns _instance = new HelpshiftCampaigns();

        private HelpshiftCampaigns()
        {
        }

        public static HelpshiftCampaigns getInstance()
        {
            return _instance;
        }

        public bool AddProperty(string key, int value)
        {
            return true;
        }

        public bool AddProperty(string key, bool value)
        {
            return true;
        }

        public bool AddProperty(string key, DateTime value)
        {
            return true;
        }
    }
}
