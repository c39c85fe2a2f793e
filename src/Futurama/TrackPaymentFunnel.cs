/*
 * Sends the injected payment funnel data as its own tracking call, without user, level or round
 * data.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class TrackPaymentFunnel : TrackBase
	{
		[Inject]
		public TrackingCall.PaymentFunnelData paymentFunnelData { get; set; }

		public override void Execute()
		{
			TrackingCall trackingCall = new TrackingCall()
			{
				id = TrackingCallId.PaymentFunnel,
				paymentFunnelData = paymentFunnelData
			};

			trackingService.Track(trackingCall);
		}
	}
}
