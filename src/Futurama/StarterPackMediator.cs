/*
 * Connects the starter pack popup to the pricing, payment and tracking services. WireUp subscribes
 * to the view's purchase, quit and retry events and to payment status changes, then fills the
 * view; TearDown removes the same handlers. RefreshView chooses between full offer content, a
 * product-info request and a payments-disabled message, and a NewDataAvailable status refills it
 * once product details arrive. The purchase, quit and retry handlers act only while the mediator
 * accepts input, and each reports to tracking.
 */
using System.Collections.Generic;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
    public class StarterPackMediator : ManagedMediator<IStarterPackView>
    {
        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public IPaymentService paymentService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public TrackPaymentFunnelSignal trackPaymentFunnel { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public PaymentServiceStatusChangedSignal paymentServiceStatusChanged { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        protected override void WireUp()
        {            
            view.onPurchase += OnPurchase;
            view.onQuit += OnQuit;
            view.onRetry += OnRetry;

            paymentServiceStatusChanged.AddListener(OnPaymentServiceStatusChange);

            // The view is filled at once; if product details are missing, the status listener
            // above triggers a second refresh.
            RefreshView();
        }
        
        protected override void TearDown()
        {
            view.onPurchase -= OnPurchase;
            view.onQuit -= OnQuit;
            view.onRetry -= OnRetry;

            // Removes exactly what WireUp added, so a torn-down mediator gets no payment updates.
            paymentServiceStatusChanged.RemoveListener(OnPaymentServiceStatusChange);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The st3 field records where the popup was opened from, read from the shared UI
            // state.
            trackingService.TrackEvent ( "Offer" , new Dictionary<string , object> {
                    { "st1" , "Open" } ,
                    { "st2" , "StarterPack1" } ,
                    { "st3" , uiState.starterPack.trackingOrigin.ToString () }
        } );
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_starterpack_title");
            view.captionText = localizationService.GetText("ui_starterpack_description");
            view.buttonText = paymentService.GetPrice(pricing.starterPack.productIdentifier);
            view.retryText = localizationService.GetText("button_addcurrency_retry");
            // Default error text. The payments-disabled branch below overwrites it, so this line
            // must stay before that branch.
            view.errorMessageText = localizationService.GetText("ui_addcurrency_caption");
            view.discountText = localizationService.GetText("ui_offer_discount_sticker");

            UpdateTimer();

            // True sends the view to its error panel instead of the offer panel.
            bool hideRequestProductInfo = false;

            // With product details, the offer content is shown. Without them, details are
            // requested and the error panel shows in the meantime. When payments are disabled, the
            // error panel shows that reason instead.
            if (paymentService.hasProductDetails)
            {
                var oldPrice = paymentService.GetOriginalPrice(pricing.starterPack.productIdentifier, 
                    pricing.starterPack.discount);

                // The old-price badge shows only when the payment service returns a non-empty
                // original price.
                if (!string.IsNullOrEmpty(oldPrice))
                {
                    view.oldPriceText = oldPrice;
                    view.showOldPrice = true;
                }
                else
                {
                    view.showOldPrice = false;
                }

                var discountAmountText = localizationService.GetText("ui_starterpack_discount_amount");
                // The discount value is placed into the localized format string.
                view.discountAmountText = string.Format(discountAmountText, pricing.starterPack.discount);
                view.InitContent(pricing.starterPack.content);
            }
            else if (!paymentService.paymentsDisabled)
            {
                paymentService.RequestProductInfo(pricing.productInfos);
                hideRequestProductInfo = true;
            }
            else
            {
                view.errorMessageText = localizationService.GetText("ui_addcurrency_payment_disabled");
                hideRequestProductInfo = true;
            }

            view.ShowErrorMessage(hideRequestProductInfo);
            audioService.Play(AudioId.PopupAppearing, CharacterId.Default, -1, 0.2f, 0f);
        }

        private void UpdateTimer()
        {
            // The offer expires timerHours after the user's unlock time, counted in epoch seconds.
            var expireTime = user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600;
            var seconds = expireTime - Time.EpochTime();
            // Remaining seconds divided by 86400. With 62 hours left this is more than 2, which
            // gives the plural text; an expired offer goes negative and gets the less-than-one
            // text.
            var days = seconds/(24*3600);

            string text;
            if (days >= 2)
            {
                text = localizationService.GetText("ui_starterpack_timer_plural", days);
            }
            else if (days == 1)
            {
                text = localizationService.GetText("ui_starterpack_timer_singular", days);
            }
            else
            {
                text = localizationService.GetText("ui_starterpack_timer_lessthanone");
            }

            view.timerText = text;
        }

        private void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
        {
            if (statusUpdate == PaymentService.ProductStatusUpdate.NewDataAvailable)
            {
                // New product data reruns the whole refresh, which now takes the product-details
                // branch.
                RefreshView();
            } 
            else if (statusUpdate == PaymentService.ProductStatusUpdate.FailedToRetrieve)
            {
                // A failed fetch keeps the error panel up; OnRetry asks again.
                view.ShowErrorMessage(true);
            }
        }

        private void OnPurchase()
        {
            if (IsAcceptingInput())
            {
                // A repeat purchase is refused: it logs and closes through OnQuit, which also
                // tracks the close.
                if (user.hasBoughtStarterPack)
                {
                    Log.Warning("STARTER PACK : USER ALREADY BOUGHT STARTER PACK (POPUP)");
                    OnQuit();
                    return;
                }

                TrackPaymentFunnel("product_clicked", pricing.starterPack.productIdentifier);
                // The view event is dispatched before Buy starts the store purchase.
                managedViewEvent.Dispatch("!PaymentStarted");
                paymentService.Buy(pricing.starterPack.productIdentifier);

                trackingService.TrackEvent ( "Offer" , new Dictionary<string , object> {
                    { "st1" , "Buy" } ,
                    { "st2" , "StarterPack1" }
        } );
            }
        }

        private void TrackPaymentFunnel(string step, string productSelected = null)
        {
            trackPaymentFunnel.Dispatch(new TrackingCall.PaymentFunnelData
            {
                step = step,
                stepData = productSelected
            });
        }

        private void OnQuit()
        {
            IfAcceptingInput(() =>
            {
                managedViewEvent.Dispatch("!Close");

                trackingService.TrackEvent ( "Offer" , new Dictionary<string , object> {
                    { "st1" , "Close" } ,
                    { "st2" , "StarterPack1" }
        } );
            } );
        }

        private void OnRetry()
        {
            IfAcceptingInput(() =>
            {
                view.ShowErrorMessage(false);
                paymentService.RequestProductInfo(pricing.productInfos);
            });
        }
    }
}
