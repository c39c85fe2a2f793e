/*
 * Handles the purchase-successful dialog. It labels the view and plays the currency-purchase sound
 * each time the dialog is shown. On close, while input is accepted, it plays the negative-button
 * sound and calls the add-currency purchase callback with false. The back button takes the same
 * path.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

namespace Alsanor.Futurama
{
    public class PurchaseSuccessfulMediator : ManagedMediator<IPurchaseSuccessfulView>
    {
        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;

            RefreshView();
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_purchase_successful_title");
            view.infoText = localizationService.GetText("ui_purchase_successful_info");
            view.continueButtonText = localizationService.GetText("button_continue");
        }

        /// <summary>
        /// The sound plays after base.OnShow, on every show.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            audioService.Play(AudioId.BuyCurrency);
        }

        /// <summary>
        /// The callback is called only when one is set, and it receives false, the same value
        /// PurchaseFailedMediator passes.
        /// </summary>
        private void OnClose()
        {
            IfAcceptingInput(() =>
            {
                audioService.Play(AudioId.NegativeButton);

                if (uiState.addCurrency.onPurchaseFinished != null)
                {
                    uiState.addCurrency.onPurchaseFinished(false);
                }
            });
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(OnClose);
        }
    }
}
