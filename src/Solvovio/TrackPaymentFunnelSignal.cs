namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to track a payment funnel
	/// </summary>
	public class TrackPaymentFunnelSignal : Signal<TrackingCall.PaymentFunnelData>
	{
	}
}
