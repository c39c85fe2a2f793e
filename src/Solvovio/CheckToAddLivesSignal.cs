namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to add lives if ready
	/// </summary>
	public class CheckToAddLivesSignal : Signal
	{
	}
}
