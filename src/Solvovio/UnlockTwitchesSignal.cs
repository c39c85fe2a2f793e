namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to unlock twitches if ready
	/// </summary>
	public class UnlockTwitchesSignal : Signal
	{
	}
}
