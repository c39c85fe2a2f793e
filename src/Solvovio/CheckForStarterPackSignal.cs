namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to check if starter pack has to be unlocked
	/// </summary>
	public class CheckForStarterPackSignal : Signal
	{
	}
}
