namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that gets dispatched when the user presses the back button
	/// </summary>
	public class OnBackButtonPressedSignal : Signal
	{
	}
}
