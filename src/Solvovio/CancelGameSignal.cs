namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the game is leaving the screen and should simulate fake-play or something like that.
	/// </summary>
	public class CancelGameSignal : Signal
	{

	}
}
