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
			// Only Fyber rewarded ads get their provider overwritten. This mutates the injected
			// object.
			if (adTrackingData.adType == AdType.FyberRewarded)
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
