namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// A signal to update the app UI.
	/// </summary>
	public class UpdateAppUISignal : Signal
	{
	}
}
