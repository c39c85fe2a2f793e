namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for tracking specific ad events
	/// </summary>
	public class TrackAdImpressionSignal : Signal<TrackingCall.AdData>
	{
	}
}
