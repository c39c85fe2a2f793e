namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for sending funnel events
	/// </summary>
	public class TrackFunnelSignal : Signal<int, string>
	{
	}
}
