namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that should be fired when the user wants to buy lives.
	/// </summary>
	public class BuyLivesSignal : Signal<Action>
	{
	}
}
