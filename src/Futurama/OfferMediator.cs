/*
 * Fills the offer screen from the current offer and its package, and handles the buy, quit and
 * retry buttons. RefreshView runs at wiring and on every payment-service status change. It sets
 * the texts and the timer, then shows either the package content with an optional discount badge
 * and old price, or an error message when product details are missing. A purchase stores a
 * completion callback on uiState, then starts the buy. Quit closes the screen, and retry shows the
 * spinner and requests product info again. Opening, buying and closing are each reported as
 * "Offer" tracking events.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Holds and controls OfferView. 
    /// In general it distributes and calculates all necessary data for  View,
    /// </summary>
    public class OfferMediator : ManagedMediator<IOfferView>
    {
        [Inject]
        public IOffers offers { get; set; }
        [Inject]
        public IPricing pricing { get; set; }
        [Inject]
        public IPaymentService paymentService { get; set; }
        [Inject]
        public TrackPaymentFunnelSignal trackPaymentFunnel { get; set; }
        [Inject]
        public IUIState uiState { get; set; }
        [Inject]
        public PaymentServiceStatusChangedSignal paymentServiceStatusChanged { get; set; }
        [Inject]
        public UpdateOffersSignal updateOffers { get; set; }
        [Inject]
        public ITrackingService trackingService { get; set; }

        protected override void WireUp()
        {
            view.onPurchase += OnPurchase;
            view.onQuit += OnQuit;
            view.onRetry += OnRetry;
            paymentServiceStatusChanged.AddListener(OnPaymentServiceStatusChange);
            // The view is filled during wiring, before it is shown.
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onPurchase -= OnPurchase;
            view.onQuit -= OnQuit;
            view.onRetry -= OnRetry;
            paymentServiceStatusChanged.RemoveListener(OnPaymentServiceStatusChange);
        }

        protected override void OnShow()
        {
            base.OnShow();
            if (offers.offerAvailable)
            {
                trackingService.TrackEvent("Offer", new Dictionary<string, object>{
                    {"st1", "Open"},
                    {"st2", offers.currentOffer.id},
                    {"st3", "Map"}
                });
            }
        }

        public override void RefreshView()
        {
            // Without an offer no field is set, and every field keeps its previous content.
            if (!offers.offerAvailable)
            {
                Log.Error("SHOWING OFFER SCREEN WITHOUT OFFER AVIALABLE! THIS SHOULD NEVER HAPPEN!");
                return;
            }
            
            view.titleText = localizationService.GetText($"ui_offer_{offers.currentOffer.id}_title");
            view.captionText = localizationService.GetText($"ui_offer_{offers.currentOffer.id}_description");
            // The button shows the price string the payment service returns for the package's
            // product id.
            view.buttonText = paymentService.GetPrice(offers.currentPackage.productId);
            view.retryText = localizationService.GetText("button_addcurrency_retry");

            UpdateTimer();

            var showErrorMessage = false;
            // There are three outcomes: with product details the package is shown; without them
            // the error text depends on whether payments are disabled.
            if (paymentService.hasProductDetails)
            {
                view.InitContent(offers.currentPackage, offers.currentOffer.id);
                if (offers.currentPackage.discount > 0)
                {
                    view.showDiscountBadge = true;
                    view.discountText = localizationService.GetText("ui_offer_discount_sticker");
                    view.discountAmountText = $"{offers.currentPackage.discount}%";

                    var oldPrice = paymentService.GetOriginalPrice(offers.currentPackage.productId, offers.currentPackage.discount);
                    // If no original price string comes back, the discount badge still shows but
                    // the old-price row is hidden.
                    if (!string.IsNullOrEmpty(oldPrice))
                    {
                        view.oldPriceText = oldPrice;
                        view.showOldPrice = true;
                    }
                    else
                    {
                        view.showOldPrice = false;
                    }
                }
                else
                {
                    view.showDiscountBadge = false;
                    view.showOldPrice = false;
                }
            }
            else if (!paymentService.paymentsDisabled)
            {
                view.errorMessageText = localizationService.GetText("ui_addcurrency_caption");
                showErrorMessage = true;
            }
            else
            {
                view.errorMessageText = localizationService.GetText("ui_addcurrency_payment_disabled");
                showErrorMessage = true; 
            }

            // The content is shown only in the first branch; both error branches switch to the
            // error panel.
            view.ShowErrorMessage(showErrorMessage);
            // Every refresh shows the retry button and hides the spinner, so a status change that
            // follows a retry ends the loading state.
            view.ShowRetryButton(true);
            audioService.Play(AudioId.PopupAppearing, CharacterId.Default, -1, 0.2f);
        }

        void UpdateTimer()
        {
            var timerText = "";
            var currentTime = Alsanor.ThreadSafe.Time.UtcNow();
            // The cast truncates toward zero. For example, 2.5 days gives 2 and the plural text,
            // 1.9 gives 1 and the singular text, and 0.4 or a past end date gives 0 or less and
            // the less-than-one text.
            var daysLeft = (int)(offers.currentOffer.end - currentTime).TotalDays;
            if (daysLeft >= 2)
            {
                timerText = localizationService.GetText("ui_offer_timer_plural", daysLeft);
            }
            else if (daysLeft == 1)
            {
                timerText = localizationService.GetText("ui_offer_timer_singular", daysLeft);
            }
            else
            {
                timerText = localizationService.GetText("ui_offer_timer_lessthanone");
            }
            view.timerText = timerText;
        }

        void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
        {
            RefreshView();
        }

        void OnPurchase()
        {
            IfAcceptingInput(() =>
            {
                // The callback uses these local copies, not the mediator's properties.
                var managedViewEvent_ = managedViewEvent;
                var updateOffers_ = updateOffers;
                // The callback replaces any earlier one and ignores success, so offers are
                // refreshed and the world map is shown whether or not the purchase succeeded.
                uiState.addCurrency.onPurchaseFinished =
                    delegate (bool success)
                    {
                        updateOffers_.Dispatch();
                        managedViewEvent_.Dispatch("!ShowWorldMap");
                    };
                TrackPaymentFunnel("product_clicked", offers.currentPackage.productId);
                managedViewEvent.Dispatch("!PaymentStarted");
                paymentService.Buy(offers.currentPackage.productId);
                trackingService.TrackEvent("Offer", new Dictionary<string, object>{
                    {"st1", "Buy"},
                    {"st2", offers.currentOffer.id},
                    {"st3", offers.currentPackage.id}
                });
            });
        }

        void TrackPaymentFunnel(string step, string productSelected = null)
        {
            trackPaymentFunnel.Dispatch(new TrackingCall.PaymentFunnelData
            {
                step = step,
                stepData = productSelected
            });
        }

        void OnQuit()
        {
            IfAcceptingInput(() =>
            {
                managedViewEvent.Dispatch("!Close");
                trackingService.TrackEvent("Offer", new Dictionary<string, object>{
                    {"st1", "Close"},
                    {"st2", offers.offerAvailable ? offers.currentOffer.id : "__none__"}
                });
            });
        }

        void OnRetry()
        {
            IfAcceptingInput(() =>
            {
                // The retry button is swapped for the spinner until the next RefreshView brings it
                // back.
                view.ShowRetryButton(false);
                paymentService.RequestProductInfo(pricing.productInfos);
            });
        }
    }
}
