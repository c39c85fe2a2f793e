namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// A signal to intialize the game UI and provide data for it.
	/// </summary>
	public class InitGameUISignal : Signal<ReturnValue<GameUIData>>
	{
	}
}
