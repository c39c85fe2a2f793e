namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be dispatched when the game goes to the background.
	/// </summary>
	public class GoToBackgroundSignal : Signal
	{

	}
}
