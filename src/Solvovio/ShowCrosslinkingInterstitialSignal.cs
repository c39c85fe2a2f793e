namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that shows the crosslinking interstitial
	/// </summary>
	public class ShowCrosslinkingInterstitialSignal : Signal<Action, bool>
	{
	}
}
