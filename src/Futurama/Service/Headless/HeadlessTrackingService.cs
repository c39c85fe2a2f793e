/*
 * Tracking service that records nothing. The player counts as a non-payer with zero spend, zero
 * rounds and level zero. The social id is null, the last purchase date is the default DateTime,
 * and every tracking call returns at once.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Futurama.Service;
using Alsanor.Strange.SignalCommandBinding;
using Alsanor.Pulsepoint.Metrics;

namespace Alsanor.Futurama.Service.Headless
{
	public class HeadlessTrackingService : ITrackingService
	{
		public HeadlessTrackingService() {}

        public bool playerIsPayer
        {
            get { return false; }
        }

        public float amountDollarsSpent
        {
            get { return 0; }
        }

        public int totalRoundsPlayed
        {
            get { return 0; }
        }

        public GatherAppTrackingDataSignal gatherAppTrackingData { private get; set; }

        /// <summary>
        /// Null, not empty, so callers must check for null before using it.
        /// </summary>
        public string FBId
        {
            get { return null; }
        }

        public int levelAtSessionStart
        {
            get { return 0; }
        }

        public DateTime lastPurchaseDate
        {
            get
            {
                // new DateTime() is DateTime.MinValue, so any elapsed-time calculation against it
                // gives a very large span.
                return new DateTime();
            }
        }

        public void Track(TrackingCall call){}

        public void TrackEvent(string eventType, Dictionary<string,object> dict = null) {}

        public void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId) {}
    }
}
