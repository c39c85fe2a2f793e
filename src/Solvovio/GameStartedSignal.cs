namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the game has actually started (after GameLoadedSignal and Tween are done).
	/// </summary>
	public class GameStartedSignal : Signal
	{

	}
}
