/*
 * Spends currency on a card pack that has a fixed price. If the user can afford it, one random
 * card is drawn for each tier listed in the pack's content, and each is queued for claiming in
 * both the saved and UI lists. A sound plays, the spend is tracked, the user is saved without an
 * immediate write and the success callback runs. A shortfall follows the same paths as a
 * single-card buy: either the out-of-currency view with a retry callback, or the add-cards view.
 */
using System;
using Zenject;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class BuyCardPack : Command
	{
		[Inject]
		public bool startPurchaseOnOutOfCurrency { get; set; }
		[Inject]
		public Action onPurchaseSuccessfulCallback { get; set; }
		[Inject]
		public CardPack cardPack { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject]
		public BuyCardPackSignal buyCardPack { get; set; }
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
		[Inject]
		public IAudioService audioService { get; set; }

		public override void Execute()
		{
			int price = cardPack.price;
			if(user.currency >= price)
			{
				user.currency -= cardPack.price;

				uiState.collections.ClearCardClaimState();

				// A pack whose content lists the same tier twice yields two draws for that tier.
				foreach(Collection.Card.Tier tier in cardPack.content)
				{
					// The predicate is true for ids that are already duplicates or already queued
					// in cardsToClaim. That includes cards added earlier in this same loop,
					// because each draw's id is added before the next draw.
					Collection.Card card = collections.GetRandomCardInTierOrAbove(tier, cardId=>collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
					user.collectionsData.cardsToClaim.Add(card.id);
					uiState.collections.cardsToClaimNext.Add(card.id);
				}

				audioService.Play(AudioId.CollectionsBuyCardPack, CharacterId.Default);

				TrackBuyCards(cardPack);
				bool immediateSave = false;

				saveUser.Dispatch(immediateSave);
				onPurchaseSuccessfulCallback();
			}
			else
			{
				if(startPurchaseOnOutOfCurrency)
				{
					BuyCardPackSignal buyCardPackSignal = buyCardPack;
					Action onPurchaseSuccessfulCallback_ = onPurchaseSuccessfulCallback;
					CardPack cardPack_ = cardPack;
					// For example, a pack priced 100 with 40 on hand asks for 60 more.
					int currencyMissing = price - user.currency;

					uiState.addCurrency.Reset();
					uiState.addCurrency.amountCurrencyRequired = currencyMissing;
					uiState.addCurrency.onPurchaseFinished = (bool success)=>
					{
						// The retry passes no price because the pack carries its own. Passing
						// false for the bool sends a second shortfall to the add-cards view.
						buyCardPackSignal.Dispatch(false, onPurchaseSuccessfulCallback_, cardPack_);
					};
					managedViewEvent.Dispatch("!OutOfCurrency");
				}
				else
				{
					managedViewEvent.Dispatch("!AddCards");
				}
			}
		}

		private void TrackBuyCards(CardPack cardpack)
		{
			// Only type, item and amountSpent are set. The item is the lowercased pack id.
			TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData(){
				type = "cards",
				item = cardpack.id.ToLower(),
				amountSpent = cardpack.price
			};

			trackCurrencyTransaction.Dispatch(transactionData);
		}
	}
}
