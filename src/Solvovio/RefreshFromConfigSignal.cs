namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that is fired when the app should refresh its data when server-side config is synchronized.
	/// </summary>
	public class RefreshFromConfigSignal : Signal
	{
	}
}
