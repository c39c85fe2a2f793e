/*
 * Refreshes the user's card shop offers when the current offer period has ended or none has
 * started. A new offering resets the bought flags and sets the next end time from
 * cardOffersPeriodHours. It then picks one card and one price for each of the Rare, VeryRare and
 * Legendary tiers, and saves. A per-tier rotation history keeps a card from being offered again
 * until the eligible cards in that tier run out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {
	public class UpdateCardOffers : Command {

		public UpdateCardOffers () : base () {}

		[Inject] public IUser user {get;set;}
		[Inject] public ICollections collections {get;set;}
		[Inject] public SaveUserSignal saveUser {get;set;}

		public override void Execute() {
			var timeNow = ThreadSafe.Time.UtcNow ();
			var epochTimeCurrent = ThreadSafe.Time.EpochTime (timeNow);

			// An endEventEpoch of -1 or lower means no offer period exists yet.
			if (user.cardOffers.endEventEpoch > -1) {
				if (epochTimeCurrent > user.cardOffers.endEventEpoch) {
					GenerateNewCardOffering ();
				}
			} else {
				GenerateNewCardOffering ();
			}
		}

		private void GenerateNewCardOffering() {
			var cardOffers = user.cardOffers;
			cardOffers.boughtTiers = new Dictionary<Collection.Card.Tier, bool> {
				{Collection.Card.Tier.Rare, false},
				{Collection.Card.Tier.VeryRare, false},
				{Collection.Card.Tier.Legendary, false},
			};
			var timeNow = ThreadSafe.Time.UtcNow ();
			var epochTimeCurrent = ThreadSafe.Time.EpochTime (timeNow);
			// Hours are converted to seconds, so 24 hours adds 86400.
			user.cardOffers.endEventEpoch = epochTimeCurrent + (collections.cardOffersPeriodHours * 60 * 60);

            AddNewCard(Collection.Card.Tier.Rare);
			AddNewCard(Collection.Card.Tier.VeryRare);
			AddNewCard(Collection.Card.Tier.Legendary);
			saveUser.Dispatch(true);
		}

        private void AddNewCard(Collection.Card.Tier tier)
        {
            // Works on a copy of the history and writes it back at the end, after a card is
            // chosen.
            var cardsInTier = new List<string>(user.cardOffers.rotationHistory[tier]);
			// A card is eligible when its collection is unlocked, the user does not own it, it has
			// not been offered in this rotation and it is not waiting to be claimed.
			List<Collection.Card> filteredCards = collections.GetFilteredCardsInTier(tier, (Collection.Card card) => {
				return collections.GetCollection(card.collection).unlockWorldLevel <= user.highestWorldLevel
                    && !user.collectionsData.unlockedCards.ContainsKey(card.id) 
					&& !cardsInTier.Contains(card.id)
					&& !user.collectionsData.cardsToClaim.Contains(card.id);
			});
			Collection.Card offeredCard = null;
			// When the rotation is used up, the history is cleared and the filter is retried
			// without it. If nothing qualifies even then, any non-duplicate card in the tier is
			// picked.
			if (filteredCards.Count == 0) {
				cardsInTier.Clear ();
				filteredCards = collections.GetFilteredCardsInTier(tier, (Collection.Card card) => {
					return collections.GetCollection(card.collection).unlockWorldLevel <= user.highestWorldLevel
						&& !user.collectionsData.unlockedCards.ContainsKey(card.id) 
						&& !user.collectionsData.cardsToClaim.Contains(card.id);
				});
				if (filteredCards.Count == 0) {
					offeredCard = collections.GetRandomCardInTier (tier, (cardId) => {
						return collections.IsDuplicate (cardId);
					});
				} else {
					offeredCard = collections.GetRandomCardInTier (tier, (cardId) => {
						return filteredCards.Find (c => c.id == cardId) == null;
					});
				}
			} else {
				// The predicate returns true for every card outside filteredCards.
				offeredCard = collections.GetRandomCardInTier (tier, (cardId) => {
					return filteredCards.Find (c => c.id == cardId) == null;
				});
			}

            user.cardOffers.currentCardOffers[tier] = offeredCard.id;
            user.cardOffers.currentPrices[tier] = GenerateRandomPrice(tier);
            cardsInTier.Add(offeredCard.id);
            user.cardOffers.rotationHistory[tier] = cardsInTier;
        }

        /// <summary>
        /// System.Random.Next excludes max, and the result is rounded down to a multiple of 10. For
        /// example, 157 becomes 150, and a range of 100 to 200 yields 100 to 190.
        /// </summary>
        private int GenerateRandomPrice(Collection.Card.Tier tier)
        {
            var random = new System.Random();
            var price = random.Next(collections.cardOfferPriceRanges[tier].min, collections.cardOfferPriceRanges[tier].max);
            price = (price / 10) * 10;

            return price;
        }
	}
}
