using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Issue 16: cards earned on first wins, bought singly and in packs, claimed into their
    /// collections, and a completed collection's rewards. The claim screen has no headless view,
    /// so a claim is the signal its commit sends (AddCardToCollection).
    /// </summary>
    public class CollectionTests
    {
        /// <summary>
        /// Wins level 1 for the first time, which opens the collections (unlockWorldLevel) and
        /// earns the period's first card.
        /// </summary>
        private static Host FirstWinOfLevelOne()
        {
            var host = Game.Start();
            host.Run("start level 1");
            host.Run("signal HandleMatchEnd Won 1000");
            return host;
        }

        [Fact]
        public void AFirstWinQueuesACardOfTheRoundsTierToClaim()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();

            host.Run("start level 1");
            host.Run("signal HandleMatchEnd Won 1000");

            Assert.Single(user.collectionsData.cardsToClaim);
            var card = collections.GetCard(user.collectionsData.cardsToClaim[0]);
            Assert.Equal(Collection.Card.Tier.Common, card.tier);
            Assert.Equal(1, user.collectionsData.roundsPlayedInPeriod);
        }

        [Fact]
        public void AReplayedWinQueuesNoFurtherCard()
        {
            var host = FirstWinOfLevelOne();
            var user = host.app.GetInstance<IUser>();

            host.Run("signal HandleMatchEnd Won 1500");

            Assert.Single(user.collectionsData.cardsToClaim);
            Assert.Equal(1, user.collectionsData.roundsPlayedInPeriod);
        }

        [Fact]
        public void ClaimingANewCardAddsItToItsCollection()
        {
            var host = FirstWinOfLevelOne();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            string cardId = user.collectionsData.cardsToClaim[0];
            Assert.Equal(Collection.Card.State.UncollectedAndUnknown, collections.GetCardState(cardId));

            host.app.GetInstance<AddCardToCollectionSignal>().Dispatch(collections.GetCard(cardId));

            Assert.Equal(1, user.collectionsData.unlockedCards[cardId]);
            Assert.Equal(Collection.Card.State.Collected, collections.GetCardState(cardId));
            Assert.True(collections.IsDuplicate(cardId));
        }

        [Fact]
        public void ACompletedCollectionsRewardsCanBeClaimedOnce()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            foreach (var card in collections.GetCollection("planet_express").cards)
            {
                host.app.GetInstance<AddCardToCollectionSignal>().Dispatch(card);
            }
            int currency = user.currency;

            host.Run("signal ClaimCollectionRewards planet_express");
            host.Run("signal ClaimCollectionRewards planet_express");

            Assert.Equal(currency + 50, user.currency);
            Assert.Contains(ShipId.HotRod, user.shipData.unlockedShipSkins);
            Assert.Equal(0, user.collectionsData.unlockedCards["pe_fry"]);
        }

        [Fact]
        public void BuyingAPackSpendsItsPriceAndQueuesACardPerTierOfItsContent()
        {
            var host = FirstWinOfLevelOne();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            var pack = collections.GetCardPack("pack001");
            user.currency = pack.price + 10;
            var queued = new List<string>(user.collectionsData.cardsToClaim);
            bool bought = false;

            host.app.GetInstance<BuyCardPackSignal>().Dispatch(true, () => bought = true, pack);

            Assert.True(bought);
            Assert.Equal(10, user.currency);
            var drawn = user.collectionsData.cardsToClaim.GetRange(queued.Count, user.collectionsData.cardsToClaim.Count - queued.Count);
            Assert.Equal(pack.content.Count, drawn.Count);
            Assert.Equal(queued.Count + drawn.Count, new HashSet<string>(user.collectionsData.cardsToClaim).Count);
            for (int i = 0; i < pack.content.Count; i++)
            {
                Assert.True(collections.GetCard(drawn[i]).tier >= pack.content[i]);
            }
        }

        [Fact]
        public void BuyingAPackWithTooLittleCurrencyChangesNothingAndOpensTheCurrencyShop()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            var pack = collections.GetCardPack("pack001");
            user.currency = pack.price - 1;
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);
            bool bought = false;

            host.app.GetInstance<BuyCardPackSignal>().Dispatch(true, () => bought = true, pack);

            Assert.False(bought);
            Assert.Equal(pack.price - 1, user.currency);
            Assert.Empty(user.collectionsData.cardsToClaim);
            Assert.Contains("!OutOfCurrency", events);
        }

        [Fact]
        public void BuyingACardOfferSpendsItsPriceQueuesTheCardAndClosesItsTier()
        {
            var host = FirstWinOfLevelOne();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            var queued = new List<string>(user.collectionsData.cardsToClaim);
            host.app.GetInstance<UpdateCardOffersSignal>().Dispatch();
            var card = collections.GetCard(user.cardOffers.currentCardOffers[Collection.Card.Tier.Rare]);
            int price = user.cardOffers.currentPrices[Collection.Card.Tier.Rare];
            user.currency = price;

            host.app.GetInstance<BuyCardSignal>().Dispatch(true, () => { }, card, price);

            Assert.Equal(0, user.currency);
            queued.Add(card.id);
            Assert.Equal(queued, user.collectionsData.cardsToClaim);
            Assert.True(user.cardOffers.boughtTiers[Collection.Card.Tier.Rare]);
            Assert.False(user.cardOffers.boughtTiers[Collection.Card.Tier.VeryRare]);
        }

        [Fact]
        public void ShowingCollectionsWithCardsToClaimOpensTheClaimScreen()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);
            host.Run("signal ShowCollections");
            user.collectionsData.cardsToClaim.Add("pe_fry");

            host.Run("signal ShowCollections");

            Assert.Equal(new List<string> { "!ShowCollections", "!ClaimCards" }, events);
        }
    }
}
