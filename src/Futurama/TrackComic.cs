/*
 * Sends a comic tracking call with the injected comic payload and the user's app-tracking data,
 * but no level or round data.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class TrackComic : TrackBase
	{
		[Inject]
		public TrackingCall.ComicTackingData comicTrackingData { get; set; }

		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall()
			{
				id = TrackingCallId.Comic,
				comicTrackingData = comicTrackingData,
			};

			FillUserData(trackingCall);

			trackingService.Track(trackingCall);
		}
	}
}
