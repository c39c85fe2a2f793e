/*
 * Spends in-game currency on one card the caller chose at the given price. If the user can afford
 * it, the price is deducted, the card id is queued in both the saved claim list and the UI's
 * next-claim list, the card's tier is marked as bought, the spend is tracked, the user is saved
 * without an immediate write and the success callback runs. If the user is short, the command
 * either opens the out-of-currency view primed with the missing amount or opens the add-cards
 * view.
 */
using System;
using Zenject;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class BuyCard : Command
	{
		[Inject]
		public bool startPurchaseOnOutOfCurrency { get; set; }
		[Inject]
		public Action onPurchaseSuccessfulCallback { get; set; }
		[Inject]
		public Collection.Card card { get; set; }
		[Inject]
		public int price { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]
		public BuyCardSignal buyCard { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }
		[Inject]
		public ITrackingService trackingService { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public IUIState uiState { get; set; }
		[Inject]
		public ICollections collections { get; set; }

		public override void Execute()
		{
			// An exact balance is enough, because the check uses >=.
			if(user.currency >= price)
			{
				user.currency -= price;

				uiState.collections.ClearCardClaimState();

				user.collectionsData.cardsToClaim.Add(card.id);
				uiState.collections.cardsToClaimNext.Add(card.id);

				TrackBuyCard(card, price);
				bool immediateSave = false;

				// This is keyed by tier, so buying a second card of the same tier just sets the
				// same entry to true again.
				user.cardOffers.boughtTiers[card.tier] = true;

				saveUser.Dispatch(immediateSave);
				onPurchaseSuccessfulCallback();
			}
			else
			{
				if(startPurchaseOnOutOfCurrency)
				{
					BuyCardSignal buyCardSignal = buyCard;
					Action onPurchaseSuccessfulCallback_ = onPurchaseSuccessfulCallback;
					Collection.Card card_ = card;
					// For example, a price of 50 with 30 on hand asks the add-currency flow for
					// 20.
					int currencyMissing = price - user.currency;
					
					uiState.addCurrency.Reset();
					uiState.addCurrency.amountCurrencyRequired = currencyMissing;
					// The success flag is ignored, so the buy is retried whatever the outcome. The
					// retry dispatches false for the bool, so a second shortfall opens the
					// add-cards view instead of reopening the out-of-currency view.
					uiState.addCurrency.onPurchaseFinished = (bool success)=>
					{
						buyCardSignal.Dispatch(false, onPurchaseSuccessfulCallback_, card_, price);
					};
					managedViewEvent.Dispatch("!OutOfCurrency");
				}
				else
				{
					managedViewEvent.Dispatch("!AddCards");
				}
			}
		}

		private void TrackBuyCard(Collection.Card card, int amountSpent)
		{
			// The card id is lowercased for tracking, and item is the fixed value single_card.
			TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData(){
				type = "cards",
				item = "single_card",
				id = card.id.ToLower(),
				amountSpent = amountSpent
			};

			trackCurrencyTransaction.Dispatch(transactionData);
		}
	}
}
