namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for sending specific comic tracking
	/// </summary>
	public class TrackComicSignal : Signal<TrackingCall.ComicTackingData>
	{
	}
}
