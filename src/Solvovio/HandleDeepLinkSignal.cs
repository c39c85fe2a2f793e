namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal for handling DeepLink
	/// </summary>
	public class HandleDeepLinkSignal : Signal
	{

	}
}
