/*
 * Handles the purchase-failed dialog. It labels the view and, while the screen accepts input,
 * either retries the purchase or closes by reporting an unsuccessful purchase through the
 * add-currency callback in the shared UI state. The back button takes the close path.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

namespace Alsanor.Futurama
{
    public class PurchaseFailedMediator : ManagedMediator<IPurchaseFailedView>
    {
        [Inject]
        public IPaymentService payment { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onRetry += OnRetry;
            view.onClose += OnClose;

            RefreshView();
        }

        protected override void TearDown()
        {
            view.onRetry -= OnRetry;
            view.onClose -= OnClose;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_purchase_failed_title");
            view.infoText = localizationService.GetText("ui_purchase_failed_info");
            view.retryButtonText = localizationService.GetText("button_retry");
        }

        /// <summary>
        /// This dialog's close event and "!PaymentStarted" are both dispatched before RetryToBuy,
        /// so the flow hears of the new attempt before the payment service is asked to retry.
        /// </summary>
        private void OnRetry()
        {
            IfAcceptingInput(() =>
            {
                managedViewEvent.Dispatch(_screenId + "!Close");
                managedViewEvent.Dispatch("!PaymentStarted");
                payment.RetryToBuy();
            });
        }

        /// <summary>
        /// Plays the negative-button sound, then calls onPurchaseFinished with false if a callback
        /// is set; with none set, only the sound plays. This path dispatches no close event itself.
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
