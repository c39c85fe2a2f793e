/*
 * Drives the currency shop screen. DisplayProducts builds a list of package entries from pricing,
 * offers, the user's daily-bucks subscription and payment-service prices, then hands it to the
 * view. The view sends each entry's id back through onBuyClick, and OnPackageSelected turns that
 * id into a product identifier for paymentService.Buy. Standard packs use their index in
 * _currencyProducts as id, so a click relies on DisplayProducts having filled that list first.
 * When product details are missing, RefreshView requests them, and the payment status signal later
 * redraws the list or shows the retry panel.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Alsanor.Coroutines;
using strange.extensions.mediation.impl;
using UnityEngine;
using Alsanor.Foundation;
using Environment = Alsanor.Environment;

namespace Alsanor.Futurama
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class AddCurrencyMediator :
        ManagedMediator<IAddCurrencyView>
    {
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public abstract class PackageData
        {
            /// <summary>
            /// Either one of the negative constants below for a special pack, or an index into
            /// _currencyProducts for a standard pack; the view returns it unchanged on a buy click.
            /// </summary>
            public int id;
        }

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public class BuckPackData : PackageData
        {
            public int amount;
            public int extraAmount;
            public string price;
            public bool popularChoice;
            public string caption;
        }

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public class StarterPackData : BuckPackData
        {
            public StarterPackConfig starterPack;
        }

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public class OfferPackData : BuckPackData
        {
            public OfferPackageData offerPackage;
        }

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public class DailyBucksPackData : PackageData
        {
            public int amount;
            public string price;
            public string titleText;
            public string upToText;
            public string description;
            public string descriptionRunning;
            public string timeLeftText;
            public bool subscriptionActive;
        }

        /// <summary>
        /// Negative values keep these ids apart from the indices (0 and up) used for standard
        /// packs, so the switch in OnPackageSelected can tell them apart.
        /// </summary>
        private const int DAILY_BUCKS_ID = -3;
        private const int STARTER_PACK_ID = -2;
        private const int OFFER_ID = -1;

        /// <summary>
        /// Reloaded from pricing on each DisplayProducts call; OnPackageSelected's default branch
        /// indexes it with the clicked id.
        /// </summary>
        private List<Product> _currencyProducts;

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public PaymentServiceStatusChangedSignal paymentServiceStatusChanged { get; set; }

        [Inject]
        public IPaymentService paymentService { get; set; }

        [Inject]
        public ILifeCycleService lifeCycleService { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public TrackPaymentFunnelSignal trackPaymentFunnel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IOffers offers { get; set; }

        [Inject]
        public ITimeService timeService { get; set; }

        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        protected override void WireUp()
        {
            // TearDown removes exactly these four handlers, so any handler added here needs a
            // matching removal there.
            view.onClose += OnClose;
            view.onBuyClick += OnPackageSelected;
            view.onRetry += OnRetry;
            paymentServiceStatusChanged.AddListener(OnPaymentServiceStatusChange);
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onBuyClick -= OnPackageSelected;
            view.onRetry -= OnRetry;
            paymentServiceStatusChanged.RemoveListener(OnPaymentServiceStatusChange);
        }

        protected override void OnShow()
        {
            TrackPaymentFunnel("shop_opened");
            base.OnShow();
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_addcurrency_title");
            view.retryText = localizationService.GetText("button_addcurrency_retry");
            view.captionText = localizationService.GetText("ui_addcurrency_caption");
            view.freeText = localizationService.GetText("ui_addcurrency_package_extra_free");
            view.popularText = localizationService.GetText("ui_addcurrency_package_popular");

            // Cleared before either branch below fills or replaces the content.
            view.CleanUp();

            // Decides the retry panel's visibility below: true whenever products could not be
            // shown.
            var errorMessage = false;
            if (paymentService.hasProductDetails)
            {
                DisplayProducts();
            }
            else
            {
                if (paymentService.paymentsDisabled)
                {
                    Log.Info("AD CURRENCY MEDIATOR : PAYMENT DISABLED");
                    view.captionText = localizationService.GetText("ui_addcurrency_payment_disabled");
                    errorMessage = true;
                }
                else
                {
                    Log.Info("AD CURRENCY MEDIATOR : MISSING PRODUCT DETAILS - REQUESTING THEM NOW");
                    // Answers arrive later through OnPaymentServiceStatusChange, which redraws the
                    // list or shows the retry panel.
                    paymentService.RequestProductInfo(pricing.productInfos);
                    errorMessage = true;
                }
            }

            view.ShowRetryButton(errorMessage);

            audioService.Play(AudioId.PopupAppearing, CharacterId.Default, -1, 0.2f, 0f);
        }

        private void OnRetry()
        {
            IfAcceptingInput(() =>
                             {
                                 // The panel is hidden while the request runs; a FailedToRetrieve
                                 // status shows it again.
                                 view.ShowRetryButton(false);
                                 paymentService.RequestProductInfo(pricing.productInfos);
                             });
        }

        private void OnPaymentServiceStatusChange(PaymentService.ProductStatusUpdate statusUpdate)
        {
            Log.InfoFormat("AD CURRENCY MEDIATOR : PAYMENTSERVICE STATUS CHANGED TO {0}", statusUpdate);

            // Status values other than these two leave the view unchanged.
            switch (statusUpdate)
            {
                case PaymentService.ProductStatusUpdate.NewDataAvailable:
                    view.CleanUp();
                    view.ShowRetryButton(false);
                    DisplayProducts();
                    break;

                case PaymentService.ProductStatusUpdate.FailedToRetrieve:
                    view.ShowRetryButton(true);
                    break;
            }
        }

        private void DisplayProducts()
        {
            var data = new List<PackageData>();
            var amountCurrency = uiState.addCurrency.amountCurrencyRequired;
            var amountPackages = 0;

            // The starter pack takes precedence over an offer, so at most one of the two is shown,
            // and it comes first in the list.
            if (ShouldShowStartPack())
            {
                data.Add(new StarterPackData
                         {
                             starterPack = pricing.starterPack,
                             price = paymentService.GetPrice(pricing.starterPack.productIdentifier),
                             id = STARTER_PACK_ID,
                             caption = localizationService.GetText("ui_addcurrency_starterpack")
                         });
            }
            else if (offers.offerAvailable)
            {
                data.Add(new OfferPackData
                         {
                             offerPackage = offers.currentPackage,
                             price = paymentService.GetPrice(offers.currentPackage.productId),
                             id = OFFER_ID,
                             caption = localizationService.GetText("ui_offer_" + offers.currentOffer.id + "_shop_item")
                         });
            }

            var subscriptionDaysLeft = 0;
            if (user.dailyBucks.IsSubcriptionActive())
            {
                // Whole days from today's midnight to subscriptionEnd, rounded down: an end 3.5
                // days after midnight gives 3. It stays 0 when no subscription is active.
                subscriptionDaysLeft = Mathf.FloorToInt((float) (user.dailyBucks.subscriptionEnd - Alsanor.ThreadSafe.Time.Now().Date).TotalDays);
            }
            // Any positive day count shows the pack on its own; otherwise the eligibility checks
            // in ShouldShowDailyBucks apply.
            if (ShouldShowDailyBucks(subscriptionDaysLeft))
            {
                data.Add(new DailyBucksPackData
                         {
                             id = DAILY_BUCKS_ID,
                             amount = pricing.dailyBucksPack.bucksAmount,
                             price = paymentService.GetPrice(pricing.dailyBucksPack.productIdentifier),
                             titleText = localizationService.GetText("ui_addcurrency_daily_bucks"),
                             upToText = localizationService.GetText("ui_addcurrency_daily_bucks_upto", pricing.dailyBucksPack.bucksAmount*pricing.dailyBucksPack.duration),
                             description = localizationService.GetText("ui_addcurrency_daily_bucks_description", pricing.dailyBucksPack.bucksAmount, pricing.dailyBucksPack.duration),
                             descriptionRunning = localizationService.GetText("ui_addcurrency_daily_bucks_description_running"),
                             timeLeftText = localizationService.GetText("ui_addcurrency_daily_bucks_time_left", subscriptionDaysLeft),
                             subscriptionActive = user.dailyBucks.IsSubcriptionActive()
                         });
            }

            // The loop index below becomes the package id, so ids point into this full list even
            // when some products are skipped.
            _currencyProducts = pricing.GetProductsOfType(Product.Type.Currency);

            for (var i = 0; i < _currencyProducts.Count; i++)
            {
                var product = _currencyProducts[i];
                // Only products granting more than the currency the player currently needs are
                // offered.
                if (product.amountGained > amountCurrency)
                {
                    // The first qualifying product is always added. Later ones are dropped when
                    // total spending is below their threshold: with spending 10 and thresholds 0
                    // and 20 on two qualifying products, the first is added and the second
                    // skipped.
                    if (amountPackages >= 1 && trackingService.amountDollarsSpent < product.minimumAmountSpentUSD)
                    {
                        continue;
                    }
                    data.Add(new BuckPackData
                             {
                                 amount = product.amountGained,
                                 price = paymentService.GetPrice(product.productIdentifier),
                                 extraAmount = product.extraAmount,
                                 popularChoice = product.popularChoice,
                                 id = i
                             });
                    amountPackages++;
                }
            }
            view.SetPackages(data);
        }

        private bool ShouldShowStartPack()
        {
            // The pack is visible from the unlock time until timerHours later, and only if it has
            // not been bought. With unlock time 1000 and timerHours 2, it shows for epoch seconds
            // 1000 through 8199. An unlock time of 0 means it is not unlocked.
            var epochTime = Alsanor.ThreadSafe.Time.EpochTime();
            return user.starterPackUnlockTime > 0 &&
                   epochTime >= user.starterPackUnlockTime &&
                   epochTime < (user.starterPackUnlockTime + pricing.starterPack.timerHours*3600) &&
                   !user.hasBoughtStarterPack;
        }

        private void OnClose()
        {
            IfAcceptingInput
            (
                () =>
                {
                    audioService.Play(AudioId.NegativeButton);
                    audioService.Play(AudioId.PopupDisappearing);
                    TrackPaymentFunnel("shop_close");
                    // When this flag is set, closing advances to the next level instead of
                    // dispatching the close event. The flag is cleared so the next close behaves
                    // normally.
                    if (uiState.dailyBucks.shouldContinueOnClose)
                    {
                        advanceToNextLevel.Dispatch(_screenId, true);
                        uiState.dailyBucks.shouldContinueOnClose = false;
                    }
                    else
                    {
                        managedViewEvent.Dispatch(_screenId + "!Close");
                    }
                    // The caller's callback runs on both close paths.
                    if(uiState.addCurrency.onClose != null)
                    {
                        uiState.addCurrency.onClose();
                    }
                }
            );
        }

        protected override void OnBackButtonPressed()
        {
            OnClose();
        }

        private void OnPackageSelected(int id)
        {
            // Checked once up front. The branches below either reroute (claim screen, close) or
            // start a purchase.
            if (IsAcceptingInput())
            {
                var selectedProductIdentifier = string.Empty;

                // A daily-bucks click with an active subscription opens the claim screen instead
                // of buying again.
                if (id == DAILY_BUCKS_ID && user.dailyBucks.IsSubcriptionActive())
                {
                    uiState.dailyBucks.shouldShowStarterPackOnClose = false;
                    managedViewEvent.Dispatch("!ShowDailyBucksClaim");
                }
                else if (id == STARTER_PACK_ID && user.hasBoughtStarterPack)
                {
                    Log.Warning("STARTER PACK : USER ALREADY BOUGHT STARTER PACK (AddCurrency)");
                    OnClose();
                }
                else
                {
                    switch (id)
                    {
                        case STARTER_PACK_ID:
                            selectedProductIdentifier = pricing.starterPack.productIdentifier;
                            break;
                        case OFFER_ID:
                            selectedProductIdentifier = offers.currentPackage.productId;
                            break;
                        case DAILY_BUCKS_ID: {

                                selectedProductIdentifier = pricing.dailyBucksPack.productIdentifier;

                                // The callback captures this local instead of reading the property
                                // when it runs.
                                var managedViewEvent_ = managedViewEvent;
                                // Only the daily-bucks purchase registers a finish callback here.
                                // It tracks the subscription purchase and opens the claim screen.
                                uiState.addCurrency.onPurchaseFinished = success =>
                                                                         {
                                                                             trackingService.TrackEvent("Offer", new Dictionary<string, object>
                                                                                                                 {
                                                                                                                         {"st1", "Buy"},
                                                                                                                         {"st2", "hc_subscription"}
                                                                                                                 });
                                                                             uiState.dailyBucks.shouldShowStarterPackOnClose = false;
                                                                             managedViewEvent_.Dispatch("!ShowDailyBucksClaim");
                                                                         };
                            } break;

                        default:
                            // Standard packs carry their index in _currencyProducts as id.
                            selectedProductIdentifier = _currencyProducts[id].productIdentifier;
                            break;
                    }

                    // Tracking and the PaymentStarted event happen before the purchase call, in
                    // this order, for every purchase path.
                    TrackPaymentFunnel("product_clicked", selectedProductIdentifier);
                    managedViewEvent.Dispatch("!PaymentStarted");
                    paymentService.Buy(selectedProductIdentifier);
                }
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

        private bool ShouldShowDailyBucks(int daysLeft)
        {
            // Shown while days remain. Otherwise it needs all of the following: a validated clock,
            // the current date past the end of any earlier subscription, the pack enabled, the
            // payer restriction passed (non-payers always qualify), and the player at or beyond
            // the configured level.
            return daysLeft > 0 || (timeService.isTimeValidated && (timeService.currentMinTime.Date > user.dailyBucks.subscriptionEnd 
                                                                    && pricing.dailyBucksPack.isEnabled 
                                                                    && (pricing.dailyBucksPack.isEnabledForPayers || !trackingService.playerIsPayer)
                                                                    && levelDataProvider.currentGlobalLevelIndex >= settings.dailyBucksPopupLevel));
        }
    }
}
