namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when a game that was - leaving the screen - cancelled or paused should be resumed. Used when the game doesn't have to reload.
	/// </summary>
	public class ResumeGameSignal : Signal
	{

	}
}
