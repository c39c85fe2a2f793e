namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal to hide facebook popup
	/// </summary>
	public class HideFacebookPopupSignal : Signal
	{
	}
}
