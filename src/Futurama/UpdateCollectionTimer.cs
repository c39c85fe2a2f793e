/*
 * Starts a new collection period once the current one has run longer than periodHours. It grants
 * catch-up cards once when a more-cards-per-day event is active. It is skipped until collections
 * are unlocked and enabled, and otherwise saves the user every run.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama {
	public class UpdateCollectionTimer : Command {
		public UpdateCollectionTimer () : base () {}
				
		[Inject] public IUser user {get;set;}
		[Inject] public ISettings settings {get;set;}
		[Inject] public IEvents events {get;set;}
		[Inject] public ICollections collections {get;set;}
		[Inject] public SaveUserSignal saveUser {get;set;}

		public override void Execute() {
			if (user.highestWorldLevel < collections.unlockWorldLevel || !settings.abTests.collectionsAvailable)  return;

			var date = ThreadSafe.Time.Now();
			var saveProgress = false;

			//new period started, clear progress
			if(date > user.collectionsData.periodStart.AddHours(collections.periodHours)) {
				user.collectionsData.periodStart = date;
				user.collectionsData.roundsPlayedInPeriod = 0;
				saveProgress = true;
			}

			//handle event more cards
			if(events.currentEventType == EventTypeId.MoreCardsPerDay && !user.collectionsData.isEventPeriod) {
				user.collectionsData.isEventPeriod = true;

				var cardsToAdd = collections.GetDiffForEventCardUnlockInfo(user.collectionsData.roundsPlayedInPeriod);
				foreach(KeyValuePair<Collection.Card.Tier, int> cardAmouunt in cardsToAdd) {

					var tier = cardAmouunt.Key;
					var rewardAmt = cardAmouunt.Value;

					for(var i = 0; i < rewardAmt; ++i) {
						var card = collections.GetRandomCardInTierOrAbove (tier, (string cardId) => {
							return collections.IsDuplicate (cardId) || user.collectionsData.cardsToClaim.Contains (cardId);
						});
						user.collectionsData.cardsToClaim.Add (card.id);
					}
				}
			} else if(saveProgress) { //end before event period
				// At a new period, the flag clears if the event has ended and stays true if it is
				// still running, so no second grant happens.
				user.collectionsData.isEventPeriod = (events.currentEventType == EventTypeId.MoreCardsPerDay);
			}

			var ignoreCheckMissions = true;
			saveUser.Dispatch (ignoreCheckMissions);
		}
	}
}
