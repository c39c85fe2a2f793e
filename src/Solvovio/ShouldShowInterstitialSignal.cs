/*
 * Signal whose listeners fill a ReturnValue with a ShouldShowInterstitial result.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class ShouldShowInterstitialSignal :  Signal<ReturnValue<ShouldShowInterstitial.Result>>
	{
	}
}
