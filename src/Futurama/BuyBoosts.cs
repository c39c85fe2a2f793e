/*
 * Spends in-game currency on a boost package, or routes the player to get more currency. With
 * enough currency it tracks the boost count before purchase, deducts the price, adds the package
 * amount, and counts the amount as purchased only for paying players. It then saves and invokes
 * the success callback. Otherwise it either opens the out-of-currency flow, whose completion
 * dispatches this command again with the same package, or shows the boost purchase screen.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class BuyBoosts : Command
    {
        [Inject]
        public bool startPurchaseOnOutOfCurrency { get; set; }

        [Inject]
        public Action onPurchaseSuccessfulCallback { get; set; }

        [Inject]
        public BoostType boostType { get; set; }

        [Inject]
        public BoostConfig.Package package { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public BuyBoostsSignal buyBoosts { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public IUIState uiState {get;set;}
        
        public override void Execute()
        {
            BoostType boostType_ = boostType;

            int price = 0;
            int amount = 0;
            price = package.price;
            amount = package.amount;

            // Example: currency 50 and price 40 buys the package. Currency 30 and price 40 falls
            // through with a shortfall of 10.
            if (user.currency >= price)
            {
                // Purchase boosts!
                var boostData = user.GetBoostData(boostType_);
                var boostsBeforePurchase = boostData.amount;

                // Tracking runs before the changes, so amountBeforeBuying holds the count before
                // the purchase.
                TrackBuyBoosts(boostsBeforePurchase, boostType_, amount, price);

                user.currency -= price;
                boostData.amount += amount;
				boostData.amountPurchased += trackingService.playerIsPayer ? amount : 0;

                saveUser.Dispatch(true);

                onPurchaseSuccessfulCallback();

            }
            else 
            {
                // Open an out of currency window or give feedback
                if (startPurchaseOnOutOfCurrency)
                {
                    // Copy strong references
                    BuyBoostsSignal buyBoosts_ = buyBoosts;
                    Action onPurchaseSuccessfulCallback_ = onPurchaseSuccessfulCallback;
                    BoostConfig.Package package_ = package;

                    // Reset clears earlier add-currency state before the shortfall and callback
                    // are set.
                    int amountCurrencyRequired = price - user.currency;
                    uiState.addCurrency.Reset();
                    uiState.addCurrency.amountCurrencyRequired = amountCurrencyRequired;
                    uiState.addCurrency.onPurchaseFinished = (bool success) =>
                    {
                        // This dispatches again with false whatever success is, so a second
                        // shortfall shows the purchase screen and does not reopen this flow.
                        buyBoosts_.Dispatch(false, onPurchaseSuccessfulCallback_, boostType_, package_);
                    };
                    managedViewEvent.Dispatch("!OutOfCurrency");

                }
                else
                {
                    managedViewEvent.Dispatch("!ShowBoostPurchase");
                    
                }
            }
        }

        /// <summary>
        /// The item is the boost type name in lower case, and the type is fixed to ig_boost.
        /// </summary>
        private void TrackBuyBoosts(int boostsBeforeBuying, BoostType type, int amount, int price)
        {
            TrackCurrencyTransaction.TransactionData transaction = new TrackCurrencyTransaction.TransactionData
                {
                    type = "ig_boost",
                    item = type.ToString().ToLower(),
                    amountBought = amount,
                    amountSpent = price,
                    amountBeforeBuying = boostsBeforeBuying
                };
            trackCurrencyTransaction.Dispatch(transaction);
        }
    }
}
