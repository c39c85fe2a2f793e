/*
 * Builds display data for one collection and returns it through the injected ReturnValue
 * container. Locked, claimable and completed states come from the user's progress and from each
 * card's state. It also picks localized title and button text and formats the reward amount text.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class GetCollectionViewData : Command
	{
		public GetCollectionViewData() : base() {}

		[Inject] public Collection collection {get;set;}
		[Inject] public ReturnValue<CollectionViewData> collectionViewDataContainer {get;set;}
		[Inject] public IUser user {get;set;}
		[Inject] public IEvents events {get;set;}
		[Inject] public ICollections collections {get;set;}
		[Inject] public ILocalizationService localizationService {get;set;}

		public override void Execute() {
			var doubleRewards = events.currentEventType == EventTypeId.DoubleCollectionRewards;

			// A collection stays locked until the user's highestWorldLevel reaches its
			// unlockWorldLevel.
			var locked = collection.unlockWorldLevel > user.highestWorldLevel;

			// A locked collection is never claimable, even with all its cards.
			var claimState = !locked && collections.IsCompleted(user.collectionsData.unlockedCards, collection);

			var collectionViewData = new CollectionViewData {
				id = collection.id,
				cards = new List<Collection.Card> (collection.cards),
				rewards = collection.rewards,
				cardStates = new List<Collection.Card.State>(),
				titleText = localizationService.GetText ("ui_collection_name_" + collection.id),
				canClaim = claimState,
				claimButtonText = !collection.unique ? localizationService.GetText("ui_collections_button_tradein") : localizationService.GetText("ui_collections_button_claim"),
				amountText = GetAmountText(collection.rewards),
				isRewardPermanent = collection.unique,
				doubleRewardsEventActive = doubleRewards
			};

			// Starts false for non-unique collections, so only unique ones can show as completed.
			// A unique one needs every card TradedPermanently, and one with no cards counts as
			// completed.
			var isCompleted = collection.unique;
			foreach (var card in collection.cards) {
				var state = collections.GetCardState (card.id);
				isCompleted = isCompleted && state == Collection.Card.State.TradedPermanently;
				collectionViewData.cardStates.Add (state);
			}

			collectionViewData.showCompletedIcon = isCompleted;
			// The info icon shows only when the collection is neither claimable nor completed.
			collectionViewData.showInfoIcon = !collectionViewData.canClaim && !isCompleted;
			collectionViewData.rewardsActive = collectionViewData.canClaim || isCompleted;

			collectionViewData.locked = locked;

			collectionViewDataContainer.value = collectionViewData;
		}

		/// <summary>
		/// Unlimited lives takes priority over currency, and its amount is read as minutes. For
		/// example, 45 gives the minutes text with 45, 60 still gives minutes, 120 gives the hours
		/// text with 2, and 90 gives hours and minutes with 1 and 30. Returns an empty string when
		/// neither reward exists.
		/// </summary>
		private string GetAmountText (List<Collection.Reward> rewards)
		{
			var amountText = string.Empty;
			var unlimitedReward = rewards.Find (o => o.type == Collection.Reward.Type.UnlimitedLives);
			if (unlimitedReward != null) {
				var time = unlimitedReward.amount;
				if (time < 61) { //up to an hour
					amountText = localizationService.GetText ("ui_collections_reward_unlimited_lives_min", time);
				} else if (time % 60 == 0) { //exact hours
					amountText = localizationService.GetText ("ui_collections_reward_unlimited_lives_hours", time / 60);
				} else { //minutes and hours
					amountText = localizationService.GetText ("ui_collections_reward_unlimited_lives_min_hours", time / 60, time % 60);
				}
			} else {
				var currencyReward = rewards.Find (o => o.type == Collection.Reward.Type.Currency);
				if (currencyReward != null) {
					amountText = currencyReward.amount.ToString ();
				}
			}
			return amountText;
		}
	}
}
