namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for tracking collection and episode end events
	/// </summary>
	public class TrackCollectionsSignal : Signal<TrackingCall.CollectionsData>
	{
	}
}
