/*
 * Keeps the purchase-in-progress screen waiting for the purchase-finished signal. When the signal
 * arrives, it turns the result into a managed view event: "<screenId>!Success", "!Failure" or
 * "!Cancel". It listens only between WireUp and TearDown and ignores results whenever the view is
 * not active.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;
using Strange.Extensions.Signal.Impl;

namespace Alsanor.Futurama
{
    public class PurchaseInProgressMediator : ManagedMediator<IPurchaseInProgressView>
    {
        [Inject]
        public PurchaseFinishedSignal purchaseFinished { get; set; }

        [Inject]
        public IAchievementsService achievementsService { get; set; }

        protected override void WireUp()
        {
            purchaseFinished.AddListener(OnPurchaseFinished);
        }

        protected override void TearDown()
        {
            purchaseFinished.RemoveListener(OnPurchaseFinished);
        }

        public override void RefreshView()
        {
            view.infoText = localizationService.GetText("ui_purchase_in_progress_info");
        }

        /// <summary>
        /// Results that arrive in any view state other than Active are dropped and raise no event.
        /// </summary>
        private void OnPurchaseFinished(PaymentService.PurchaseResult result, string productId)
        {
            if (_viewState != UIFlow.ViewState.Active)
            {
                return;
            }

            // Cancel is the fallback, so any result other than Success or Failed maps to it. A
            // success also unlocks an achievement before the event is dispatched.
            var suffix = "Cancel";
            if (result == PaymentService.PurchaseResult.Success)
            {
                achievementsService.Unlock("YOUR_PURCHASE_ACHIEVEMENT_ID");
                suffix = "Success";
            }
            else if (result == PaymentService.PurchaseResult.Failed)
            {
                suffix = "Failure";
            }

            managedViewEvent.Dispatch(_screenId + "!" + suffix);
        }
    }
}
