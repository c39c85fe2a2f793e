/*
 * At the end of each round, once collections are unlocked and enabled, counts the round toward the
 * current period. When the new count hits a threshold in cardsUnlockInfo, it awards a card. The
 * collection timer update is dispatched first and may start a new period. Awarded cards go into
 * cardsToClaim while avoiding duplicates and pending cards, and tracking records the total cards
 * earned this period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {
	internal class HandleCollectiblesOnRoundEnd : Command {
		public HandleCollectiblesOnRoundEnd () : base () {}

		[Inject]
		public ISettings settings {
			get;
			set;
		}

		[Inject]
		public IUser user {
			get;
			set;
		}

		[Inject]
		public ICollections collections {
			get;
			set;
		}

		[Inject]
		public TrackCollectionsSignal trackCollectionsSignal {get;set;}

		[Inject]
		public IUIState uiState {
			get;
			set;
		}

		[Inject]
		public IEvents events {get;set;}

		[Inject]
		public UpdateCollectionTimerSignal udpateCollectionTimer {
			get;
			set;
		}

		public override void Execute() {
			if (user.highestWorldLevel < collections.unlockWorldLevel || !settings.abTests.collectionsAvailable)  return;

			// Runs before the increment, so when the handler starts a new period during Dispatch,
			// roundsPlayedInPeriod resets to 0 and this round counts as 1.
			udpateCollectionTimer.Dispatch();
			user.collectionsData.roundsPlayedInPeriod += 1;

			uiState.collections.animateProgress = true;

			var unlockedCard = false;
			var minTier = Collection.Card.Tier.Common;
			var totalAmountCardsWonInThisPeriod = 0;

			// For example, with thresholds 3, 5 and 10 and 5 rounds played, 5 matches exactly, so
			// a card of its minimum tier unlocks, and the total is 2. If several entries share the
			// matching threshold, the last one's tier is used.
			collections.cardsUnlockInfo.ForEach(o => {
				// get card minimum tier
				if(o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod) {
					minTier = o.tierUnlockedMinimum;
					unlockedCard = true;
				}
				//count how many cards were won by the player
				if(o.numRoundsToUnlockCard <= user.collectionsData.roundsPlayedInPeriod) {
					totalAmountCardsWonInThisPeriod++;
				}
			});

			if(unlockedCard) {
				var doubleRewards = events.currentEventType == EventTypeId.DoubleCards;
				// Two cards are given during the DoubleCards event.
				var amt = !doubleRewards ? 1 : 2;
				for (int i = 0; i < amt; ++i) {
					var card = collections.GetRandomCardInTierOrAbove (minTier, (string cardId) => {
						return collections.IsDuplicate (cardId) || user.collectionsData.cardsToClaim.Contains (cardId);
					}); 
					user.collectionsData.cardsToClaim.Add (card.id);
				}

				TrackCardWon(totalAmountCardsWonInThisPeriod);
				uiState.collections.ClearCardClaimState ();
			}
		}

		private void TrackCardWon(int totalAmountCardsWonInThisPeriod)
		{
			TrackingCall.CollectionsData trackingData = new TrackingCall.CollectionsData();
			trackingData.data = new Dictionary<string, object>
			{
				{ "type", "Win" },
				{ "ei2",  totalAmountCardsWonInThisPeriod },
			};
			trackCollectionsSignal.Dispatch(trackingData);
		}
	}
}
