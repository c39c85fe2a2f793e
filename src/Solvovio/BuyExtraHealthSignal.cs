namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to buy extra health for the current level.
	/// </summary>
	public class BuyExtraHealthSignal : Signal<bool>
	{
	}
}
