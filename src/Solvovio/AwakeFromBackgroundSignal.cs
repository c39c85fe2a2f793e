namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	
	/// <summary>
	/// Signal that should be dispatched when the game awakes from the background
	/// </summary>
	public class AwakeFromBackgroundSignal : Signal
	{
	}
}
