namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for gathering app specific tracking data
	/// </summary>
	public class GatherAppTrackingDataSignal : Signal<TrackingCall.AppTrackingData>
	{
	}
}
