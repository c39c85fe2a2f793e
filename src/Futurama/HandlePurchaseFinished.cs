/*
 * Credits a completed store purchase by product id and then saves without an immediate write. The
 * id is matched in a fixed order: first an offer package, then the starter pack, then the
 * daily-bucks subscription, and otherwise a currency package. Offer and starter-pack contents go
 * through one shared item loop, which can grant currency, boosts, unlimited lives or cards. A
 * result other than Success changes nothing and does not save.
 */
using System;
using System.Collections.Generic;
using Zenject;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HandlePurchaseFinished : Command
	{
		private const string CURRENCY = "currency";
		[Inject]
		public PaymentService.PurchaseResult result { get; set; }
		[Inject]
		public string productId { get; set; }

		[Inject]
		public IOffers offers { get; set; }
		[Inject]
		public IPricing pricing { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }
		[Inject]
		public ICollections collections { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			if(result == PaymentService.PurchaseResult.Success)
			{
				if(offers.GetPackage(productId) != null)
				{
					// The package is looked up a second time here rather than reusing the result
					// of the check above.
					AddOffer(offers.GetPackage(productId));
				}
				else if(productId == pricing.starterPack.productIdentifier)
				{
					AddStarterPack(pricing.starterPack);
				}
				else if(productId == pricing.dailyBucksPack.productIdentifier)
				{
					AddDailyBucksSubscription();
				}
				else
				{
					Product package = pricing.GetCurrencyPackage(productId);
					// Log.Assert returns the condition, so an unknown id is logged and credits
					// nothing, but the user is still saved.
					if(Log.Assert(package != null, "Could not find currency package for id = " + productId, string.Empty))
					{
						AddCurrency(package);
					}
				}

				bool immediateSave = false;
				saveUser.Dispatch(immediateSave);
				Log.Info("PURCHASE COMPLETE " + productId);
			}
		}

		private void AddCurrency(Product package)
		{
			// The credit is the base amount plus the extra amount, so 100 plus 20 gives 120.
			user.currency += package.amountGained + package.extraAmount;
		}

		private void AddDailyBucksSubscription()
		{
			// Date drops the time of day, so the subscription starts at midnight of the purchase
			// day.
			user.dailyBucks.subscriptionStart = Time.Now().Date;
			user.dailyBucks.duration = pricing.dailyBucksPack.duration;
			user.dailyBucks.bucksAmount = pricing.dailyBucksPack.bucksAmount;
			// DateTime.MinValue stands for no claim yet. A new array of length duration starts
			// with every day unclaimed.
			user.dailyBucks.lastClaim = DateTime.MinValue;
			user.dailyBucks.claimedDays = new bool[user.dailyBucks.duration];
		}

		private void AddStarterPack(StarterPackConfig starterPack)
		{
			AddOfferItems(starterPack.content);

			user.hasBoughtStarterPack = true;
		}

		private void AddOffer(OfferPackageData offerPackageData)
		{
			AddOfferItems(offerPackageData.items);

			// The history is keyed by the current offer's id, not the package id, and is counted
			// only while an offer is available.
			if(offers.offerAvailable)
			{
				if(user.offerHistory.ContainsKey(offers.currentOffer.id))
				{
					user.offerHistory[offers.currentOffer.id] += 1;
				}
				else
				{
					user.offerHistory[offers.currentOffer.id] = 1;
				}
			}

			user.offerPackageId = null;
		}

		private void AddOfferItems(List<OfferPackageData.Item> offerItems)
		{
			for(int i = 0; i < offerItems.Count; i++)
			{
				var item = offerItems[i];
				switch(item.itemType)
				{
					case OfferPackageData.ItemTypeId.Currency:
						user.currency += item.amount;
						break;
					case OfferPackageData.ItemTypeId.Boost:
						var boost = user.GetBoostData(item.boostType);
						boost.amount += item.amount;
						// Boosts from offers raise both the usable amount and the purchased tally.
						boost.amountPurchased += item.amount;
						break;
					case OfferPackageData.ItemTypeId.UnlimitedLives:
						// The amount is multiplied by 60, so 10 becomes 600.
						beginUnlimitedLives.Dispatch(item.amount * 60);
						break;
					case OfferPackageData.ItemTypeId.Card:
						{
							// The predicate is true for ids that are duplicates or already queued,
							// including cards granted by earlier items in this loop.
							Collection.Card card = collections.GetRandomCardInTierOrAbove(item.cardTier, cardId=>collections.IsDuplicate(cardId) || user.collectionsData.cardsToClaim.Contains(cardId));
							user.collectionsData.cardsToClaim.Add(card.id);
							break;
						}
					// Item types with no case here are skipped silently.
					default:
						break;
				}
			}
		}
	}
}
