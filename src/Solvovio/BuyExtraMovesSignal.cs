namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to buy extra moves for the current level.
	/// </summary>
	public class BuyExtraMovesSignal : Signal<bool>
	{
	}
}
