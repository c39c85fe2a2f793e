namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the game starts (when the game scene has loaded and is visible).
	/// </summary>
	public class StartGameSignal : Signal
	{

	}
}
