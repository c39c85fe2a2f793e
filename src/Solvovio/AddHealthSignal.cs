namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to add health to the current health.
	/// </summary>
	public class AddHealthSignal : Signal<int>
	{
	}
}
