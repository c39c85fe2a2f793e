/*
 * Applies one reward from a diamond spin to the user, then saves immediately and refreshes the app
 * UI. A switch on the reward name adds boost counts, starts timed unlimited lives or unlimited
 * boosts, or draws the cards of a fixed card pack into the claim list. Unrecognised rewards log a
 * warning, but the save and the UI refresh still happen.
 */
using System;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using Alsanor.ThreadSafe.Attributes;
using Alsanor.Foundation.Json.Converter;

namespace Alsanor.Futurama
{
	public class HandleDiamondSpinReward : Command
	{
		/// <summary>
		/// Holds the reward name, which selects a case below, and the reward amount.
		/// </summary>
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
		public ICollections collections { get; set; }
		[Inject]
		public IUIState uiState { get; set; }
		[Inject]
		public BeginUnlimitedBoostSignal beginUnlimitedBoost { get; set; }

		public override void Execute() 
		{
			Log.InfoFormat("HANDLE DIAMOND REWARD: REWARDING - {0},{1}", reward.name, reward.amount);

			int amount = reward.amount;

			switch(reward.name)
			{
				case RewardId.Spheroboom:
					user.GetBoostData(BoostType.TileClear).amount += amount;
					break;
				case RewardId.Doomba:
					user.GetBoostData(BoostType.Hailstorm).amount += amount;
					break;
				case RewardId.Superslurm:
					user.GetBoostData(BoostType.PrechargeCompanion).amount += amount;
					break;
				// The booster pack adds the full amount to each of its three boost types, so an
				// amount of 2 gives 2 of each.
				case RewardId.BoosterPack:
					user.GetBoostData(BoostType.SuperDroneBulletBombRainbow).amount += amount;
					user.GetBoostData(BoostType.ColorSort).amount += amount;
					user.GetBoostData(BoostType.SuperDroneDelivery).amount += amount;
					break;
				case RewardId.UnlimitedLives:
					// The amount is multiplied by 60 before dispatch, so 30 becomes 1800.
					beginUnlimitedLives.Dispatch(amount * 60);
					break;
				case RewardId.RegularPack:
				{
					// Pack ids are fixed per reward. The drawn cards go only into the saved claim
					// list, not into the UI's next-claim list.
					CardPack cardPack = collections.GetCardPack("pack001");
					foreach(Collection.Card.Tier tier in cardPack.content)
					{
						// The predicate is true for ids that are duplicates or already queued,
						// including cards drawn earlier in this loop.
						Collection.Card card = collections.GetRandomCardInTierOrAbove(tier, cardId=>collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
						user.collectionsData.cardsToClaim.Add(card.id);
					}
					break;
				}
				case RewardId.PremiumPack:
				{
					CardPack cardPack = collections.GetCardPack("pack002");
					foreach(Collection.Card.Tier tier in cardPack.content)
					{
						Collection.Card card = collections.GetRandomCardInTierOrAbove(tier, cardId=>collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
						user.collectionsData.cardsToClaim.Add(card.id);
					}
					break;
				}
				// Unlimited boosts receive the raw amount, with no scaling by 60.
				case RewardId.UnlimitedFishyMeal:
					beginUnlimitedBoost.Dispatch(BoostType.SuperDroneBulletBombRainbow, amount);
				break;
				case RewardId.UnlimitedSuperSlerm:
					beginUnlimitedBoost.Dispatch(BoostType.PrechargeCompanion, amount);
				break;
				case RewardId.UnlimitedCompulseez:
					beginUnlimitedBoost.Dispatch(BoostType.ColorSort, amount);
				break;
				default:
					Log.Warning("HANDLE DIAMOND SPIN REWARD: UNSUPPORTED REWARD GIVEN " + reward.name, string.Empty);
					break;
			}

			saveUser.Dispatch(true);
			updateAppUI.Dispatch();
		}
	}
}
