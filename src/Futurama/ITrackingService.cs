/*
 * Declares analytics tracking. It exposes player spend, rounds played, the Facebook id and
 * purchase data. It sends tracking calls, named events with optional parameters, and Facebook
 * request responses.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama.SpaceChase.Commands.User;

namespace Alsanor.Futurama
{
	public interface ITrackingService
	{
		GatherAppTrackingDataSignal gatherAppTrackingData { set; }
		bool playerIsPayer { get; }
		float amountDollarsSpent { get; }
		int totalRoundsPlayed { get; }
		String FBId { get; }
		DateTime lastPurchaseDate { get; }
		int levelAtSessionStart { get; }

		void Track( TrackingCall call );
		void TrackEvent( String eventType, Dictionary<string, object> dict = null );
		void TrackFacebookRequestsResponse( String type, String senderFbId, String requestId );
	}
}
