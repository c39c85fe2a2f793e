namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to update the unlimited lives mode.
	/// </summary>
	public class UpdateUnlimitedLivesSignal : Signal
	{
	}
}
