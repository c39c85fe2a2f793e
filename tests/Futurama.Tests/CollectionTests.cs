using System;
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Issue 16: cards earned on first wins, bought singly and in packs, claimed into their
    /// collections, and a completed collection's rewards. The claim screen has no headless view:
    /// one test shows it with a test layout (TestUIRoot), the others claim through the signal its
    /// commit sends (AddCardToCollection).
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
        public void OnTheClaimScreenTheCardEarnedInTheRoundGoesIntoItsCollectionAndADuplicateGivesItsTiersCurrency()
        {
            var host = FirstWinOfLevelOne();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            string earned = user.collectionsData.cardsToClaim[0];
            var duplicate = collections.GetCard("pe_ship");
            host.app.GetInstance<AddCardToCollectionSignal>().Dispatch(duplicate);
            user.collectionsData.cardsToClaim.Add(duplicate.id);
            int currency = user.currency;
            ClaimCardsScreen screen = null;
            TestUIRoot.Install(host, "Prefabs/UI/ClaimCards", () => screen = TestUIRoot.NewLayout<ClaimCardsScreen>());

            host.Run("signal ShowCollections");
            Assert.Equal("ClaimCards", host.app.GetInstance<IUIFlow>().screenStack);
            // Each card: one tap shows it, the next claims it.
            screen.Tap();
            Assert.Equal(ClaimCardsView.ClaimState.New, screen.states[0]);
            screen.Tap();
            screen.Tap();
            Assert.Equal(ClaimCardsView.ClaimState.Duplicate, screen.states[1]);
            screen.Tap();

            Assert.Equal(1, user.collectionsData.unlockedCards[earned]);
            Assert.Equal(1, user.collectionsData.unlockedCards[duplicate.id]);
            Assert.Equal(currency + collections.GetTierInfo(Collection.Card.Tier.VeryRare).hardCurrencyValue, user.currency);
            Assert.Empty(user.collectionsData.cardsToClaim);

            // Nothing left to claim: the next tap closes the screen.
            screen.Tap();
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", host.app.GetInstance<IUIFlow>().screenStack);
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

        /// <summary>
        /// The claim screen's part the player sees: a tap anywhere, and the claim state of each card
        /// it shows.
        /// </summary>
        private class ClaimCardsScreen : WireableView, IClaimCardsView
        {
            public event Action onTap = () => { };
            public event Action onClose = () => { };
            public event Action<string> onCollectReward = id => { };

            public List<ClaimCardsView.ClaimState> states = new List<ClaimCardsView.ClaimState>();

            public void Tap()
            {
                onTap();
            }

            public string claimTitleText { set { } }
            public string collectionsTitleText { set { } }

            public void Init(int amountCards, CardPack purchasedPack, Action onInitComplete)
            {
                onInitComplete();
            }

            public void DisplayCard(CardView.ViewData viewData, CollectionViewData collectionData, ClaimCardsView.ClaimState state, bool animate)
            {
                states.Add(state);
            }

            public void ClaimCard(CardView.ViewData viewData, CollectionViewData collectionData, int cardTargetIndex, ClaimCardsView.ClaimState state) { }
        }
    }
}
