/*
 * Sends a collections tracking call with the injected collections payload and the user's
 * app-tracking data, without level or round statistics.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class TrackCollections : TrackBase
	{
		[Inject]
		public TrackingCall.CollectionsData collectionTrackingData { get; set; }

		[Inject]
		public ICollections collections { get; set; }

		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall()
			{
				id = TrackingCallId.Collections,
				collectionsTrackingData = collectionTrackingData,
			};

			FillUserData(trackingCall);

			trackingService.Track(trackingCall);
		}
	}
}
