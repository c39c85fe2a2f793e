namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to buy climbers and continue.
	/// </summary>
	public class BuyClimberContinueSignal : Signal<bool>
	{
	}
}
