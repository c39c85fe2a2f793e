/*
 * Grants a completed collection's rewards to the user, then uses up that collection's cards and
 * saves. Execute checks completion against the user's unlocked cards and may add a bonus card owed
 * from an earlier ExtraCard reward. It then applies each reward by its type, removes every card of
 * the collection from the unlocked set, sends tracking and dispatches a save. A
 * double-collection-rewards event doubles currency, boosts, card count and unlimited-lives time.
 * Nothing changes if the collection is not complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;

namespace  Alsanor.Futurama
{
	public class ClaimCollectionRewards : Command
	{
		public ClaimCollectionRewards() : base() {}

		[Inject] public string collectionId {get;set;}
		[Inject] public ICollections collections {get;set;}
		[Inject] public IUser user {get;set;}
		[Inject] public SaveUserSignal saveUser {get;set;}
		[Inject] public AddCardToCollectionSignal addCardSignal {get;set;}
		[Inject] public TrackCollectionsSignal trackCollectionsSignal {get;set;}
		[Inject] public BeginUnlimitedLivesSignal beginUnlimitedLives{ get;set;}
		[Inject] public IEvents events {get;set;}
		[Inject] public ITrackingService trackingService {get;set;}

		public override void Execute() {
			var collection = collections.GetCollection(collectionId);
			var collectionCompleted = collections.IsCompleted(user.collectionsData.unlockedCards, collection);

			var doubleRewards = events.currentEventType == EventTypeId.DoubleCollectionRewards;

			Log.DebugFormat ("Collection {0} completed: {1}", collectionId, collectionCompleted);

			if (collectionCompleted) {
				// rewardExtraCard is read before this claim's rewards are applied, so an ExtraCard
				// reward in this same collection does not add a card on this claim.
				if (user.collectionsData.rewardExtraCard > 0) {
					// The predicate passed to the picker returns true for duplicates and for cards
					// already waiting in cardsToClaim.
					var card = collections.GetRandomCardInTierOrAbove (Collection.Card.Tier.Common, (string cardId) => {
						return collections.IsDuplicate (cardId) || user.collectionsData.cardsToClaim.Contains (cardId);
					});
					user.collectionsData.cardsToClaim.Add (card.id);
				}

				foreach (var reward in collection.rewards) {

					Log.DebugFormat ("Reward {0} amount {1}", reward.type, reward.amount);
					switch (reward.type) {
					case Collection.Reward.Type.Currency:
						user.currency += !doubleRewards ? reward.amount : 2*reward.amount;
						break;
					case Collection.Reward.Type.ExtraLife:
						// Set to 1 rather than incremented, so several such rewards still give the
						// same value.
						user.collectionsData.rewardExtraLives = 1;
						break;
					case Collection.Reward.Type.BarExtension:
						user.collectionsData.hasRewardBarExtension = true;
						break;
					case Collection.Reward.Type.Boosts:
						user.GetBoostData(reward.boostType).amount += !doubleRewards ? reward.amount : 2*reward.amount;
						break;
					case Collection.Reward.Type.Card:
						// Runs once, or twice during the double event. Each pass re-reads
						// cardsToClaim, so the second pick is checked against the first.
						for (int i = 0; i < (!doubleRewards ? 1 : 2); i++) {
							var card = collections.GetRandomCardInTierOrAbove (reward.cardTier, (string cardId) => {
								return collections.IsDuplicate (cardId) || user.collectionsData.cardsToClaim.Contains (cardId);
							});
							user.collectionsData.cardsToClaim.Add (card.id);
						}
						break;
					case Collection.Reward.Type.ExtraCard:
						user.collectionsData.rewardExtraCard = 1;
						break;
					case Collection.Reward.Type.UnlimitedLives:
						// The reward amount is multiplied by 60. For example, 30 dispatches 1800,
						// or 3600 when doubled.
						beginUnlimitedLives.Dispatch (!doubleRewards ? reward.amount * 60 : 2*reward.amount * 60);
						break;
					case Collection.Reward.Type.Ship:
						user.shipData.unlockedShipSkins.Add(reward.shipId);
						// Count is read after the Add, so it includes the skin just unlocked.
						TrackObtainingShip(reward.shipId, user.shipData.unlockedShipSkins.Count);
						break;
					}
				}
					
				// Completion is measured against unlockedCards, so removing the cards here stops
				// the same set being claimed again until the cards are collected again.
				foreach (var card in collection.cards) {
					user.collectionsData.RemoveUnlockedCard(card.id);
				}

				TrackCompletionReward(collection.id);

				var rewardClaimed = false;
				saveUser.Dispatch (rewardClaimed);
			}
		}

		/// <summary>
		/// Sends a "Reward" collections tracking call with the collection id under st1 and
		/// claimCollection set.
		/// </summary>
		private void TrackCompletionReward(string completedCollectionId)
		{
			TrackingCall.CollectionsData trackingData = new TrackingCall.CollectionsData();
			trackingData.data = new Dictionary<string, object>
			{
				{ "type", "Reward" },
				{ "st1", completedCollectionId },
			};
			trackingData.claimCollection = true;
			trackCollectionsSignal.Dispatch(trackingData);
		}

		/// <summary>
		/// Sends a "Ship" tracking event with the source "Collections", the ship id and the number
		/// of unlocked skins.
		/// </summary>
		void TrackObtainingShip(ShipId shipId, int shipsUnlockedCount) {
			var itemProperties = new Dictionary<string, object> {
				{ "st1", "Obtain" },
				{ "st2", "Collections" },
				{ "st3", shipId.ToString() },
				{ "ei1", shipsUnlockedCount},
			};
			trackingService.TrackEvent ("Ship", itemProperties);
		}
	}
}
