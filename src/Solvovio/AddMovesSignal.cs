namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to add moves to the current moveCounter.
	/// </summary>
	public class AddMovesSignal : Signal<int>
	{
	}
}
