namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for sending tracking data
	/// </summary>
	public class TrackSignal : Signal<TrackingCallId>
	{
	}
}
