namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the game is paused.
	/// </summary>
	public class PauseGameSignal : Signal
	{

	}
}
