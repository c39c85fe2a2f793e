/*
 * A mediator base that can show an interstitial before continuing. It dispatches a signal that
 * fills a ReturnValue and tells the service to request content when the result is Load or Show. It
 * then shows the interstitial with onContinue when content is ready, and otherwise calls
 * onContinue directly.
 */
using strange.extensions.mediation.impl;

namespace Alsanor.Futurama
{
	public class InterstitialEnabledManagedMediator<T> : ManagedMediator<T> where T : IWireableView {
		[Inject]
		public ShouldShowInterstitialSignal shouldShowInterstitial { get; set; }

		[Inject]
		public IInterstitialsService interstitialService { get; set; }

		protected void ShowInterstitialIfWanted(System.Action onContinue, bool useDefaultLoadingScreenBehaviour) {
			ReturnValue<ShouldShowInterstitial.Result> showResult = new ReturnValue<ShouldShowInterstitial.Result>();
			// The result is read right after Dispatch, so listeners must set it during the
			// dispatch.
			shouldShowInterstitial.Dispatch(showResult);

			interstitialService.shouldRequestContent = showResult.value == ShouldShowInterstitial.Result.LoadInterstitials || showResult.value == ShouldShowInterstitial.Result.ShowInterstitials;
			if (interstitialService.contentAvailable && showResult.value == ShouldShowInterstitial.Result.ShowInterstitials) {
				interstitialService.Show(onContinue, useDefaultLoadingScreenBehaviour);
			} else {
				onContinue ();
			}
		}
	}
}
