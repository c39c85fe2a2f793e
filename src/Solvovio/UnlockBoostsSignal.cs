namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to unlock boosts if conditions met
	/// </summary>
	public class UnlockBoostsSignal : Signal
	{
	}
}
