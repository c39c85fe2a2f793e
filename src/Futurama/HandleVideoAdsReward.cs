/*
 * Applies a video-ad reward to the user, then saves immediately and refreshes the app UI. While
 * the double-ad-spin-reward event is active, the amount is doubled before any case uses it. That
 * doubling applies to boosts, cash, lives, unlimited-lives time and card counts alike.
 */
using System;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class HandleVideoAdsReward : Command
	{
		public class Reward
		{
			public RewardId name { get; set; }
			public int amount { get; set; }
		}

		[Inject]
		public Reward reward { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		[Inject]
		public ILives lives { get; set; }
		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }
		[Inject]
		public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject]
		public IEvents events { get; set; }
		[Inject]
		public ICollections collections { get; set; }

		public override void Execute()
		{
			Log.InfoFormat("HANDLE VIDEO ADS REWARD: REWARDING - {0},{1}", reward.name, reward.amount);

			int amount = reward.amount;

			if(events.currentEventType == EventTypeId.DoubleAdSpinReward)
			{
				Log.Info("HANDLE VIDEO ADS REWARD: EVENT ACTIVE -> DOUBLING REWARD");
				// For example, 3 lives become 6 before the cap is applied.
				amount *= 2;
			}

			switch(reward.name)
			{
				case RewardId.Spheroboom:
					user.GetBoostData(BoostType.TileClear).amount += amount;
					break;
				case RewardId.Doomlivery:
					user.GetBoostData(BoostType.SuperDroneDelivery).amount += amount;
					break;
				case RewardId.FishyMeal:
					user.GetBoostData(BoostType.SuperDroneBulletBombRainbow).amount += amount;
					break;
				case RewardId.Cash:
					user.currency += amount;
					break;
				case RewardId.UnlimitedLives:
					// Multiplied by 60, so 15 becomes 900.
					beginUnlimitedLives.Dispatch(amount * 60);
					break;
				case RewardId.Lives:
					// Lives are capped at the maximum, so 4 of 5 plus 3 gives 5.
					user.lives = Math.Min(lives.maxLives, user.lives + amount);
					break;
				// Common and uncommon draws may return a card of that tier or above. The rare,
				// very rare and legendary cases below use the exact-tier draw instead. Each draw's
				// predicate is true for duplicates and for ids already queued, including cards
				// drawn earlier in the same loop.
				case RewardId.CardCommon:
				case RewardId.CardUncommon:
					for(int i = 0; i < amount; i++)
					{
						Collection.Card card = collections.GetRandomCardInTierOrAbove(reward.name.ToCardTier(), cardId=>collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
						user.collectionsData.cardsToClaim.Add(card.id);
					}
					break;
				case RewardId.CardRare:
				case RewardId.CardVeryRare:
				case RewardId.CardLegendary:
					for(int i = 0; i < amount; i++)
					{
						Collection.Card card = collections.GetRandomCardInTier(reward.name.ToCardTier(), cardId=>collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
						user.collectionsData.cardsToClaim.Add(card.id);
					}
					break;
				default:
					Log.Warning("HANDLE VIDEO ADS REWARD: UNSUPPORTED REWARD GIVEN", string.Empty);
					break;
			}

			saveUser.Dispatch(true);
			updateAppUI.Dispatch();
		}
	}
}
