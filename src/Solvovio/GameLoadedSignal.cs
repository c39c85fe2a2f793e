namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the game finished its preloading and all operations that are needed before starting the game are done.
	/// </summary>
	public class GameLoadedSignal : Signal
	{
	}
}
