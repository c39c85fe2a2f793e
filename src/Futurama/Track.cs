/*
 * Sends a tracking call for the injected call id, filled with user, level and last-round data
 * through the TrackBase helpers.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class Track : TrackBase
	{
		[Inject]
		public TrackingCallId trackingCallId { get; set; }

		public override void Execute()
		{
			Log.Info("TRACK : CALL ID " + trackingCallId);
			TrackingCall trackingCall = new TrackingCall()
			{
				id = trackingCallId,
			};

			FillUserData(trackingCall);
			FillLevelData(trackingCall);
			FillRoundStats(trackingCall);

			trackingService.Track(trackingCall);
		}
	}
}
