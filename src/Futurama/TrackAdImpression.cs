using strange.extensions.command.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class TrackAdImpression : TrackBase
	{
		[Inject]
		public TrackingCall.AdData adTrackingData { get; set; }

		public override void Execute()
		{
			// Only rewarded videos (Fyber) get their provider overwritten. This mutates the injected
			// object.
			if (adTrackingData.adType == TrackingCall.AdData.AdTypeId.Video)
			{
				adTrackingData.provider = "fyber";
			}
			TrackingCall trackingCall = new TrackingCall()
			{
				id = TrackingCallId.Ad,
				adData = adTrackingData,
			};

			trackingService.Track(trackingCall);
		}
	}
}
