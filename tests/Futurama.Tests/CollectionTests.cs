/*
 * Drives the headless app through its card flows and checks the results in the stored user data.
 * It covers claiming the card a first win queues, claiming a completed collection's reward, buying
 * packs and card offers, paging through card details, and closing back to the map. Each test
 * starts a host, acts through "press" and "signal" commands or dispatched signals, then reads
 * IUser and ICollections. The screen the app shows is compared as the string Stack returns, such
 * as "Collections/ClaimRewards". OpenCollections is shared setup that leaves the collections
 * screen on top.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using Xunit;
using static Futurama.Tests.Game;

namespace Futurama.Tests
{
    /// <summary>
    /// Cards from the app's own start: the card a first win earns, claimed from the won screen;
    /// the collections screen, which a won screen opens once no card is left to claim, with its
    /// rewards, the card shop, a card's details and its close. And the rules of earning and buying
    /// cards.
    /// </summary>
    public class CollectionTests
    {
        [Fact]
        public void OnTheClaimScreenTheCardAFirstWinEarnedJoinsItsCollectionAndADuplicateGivesItsTiersCurrency()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            Play.WinLevel(host, 1);
            // Single throws unless the first win queued exactly one card, so this line also
            // asserts that count.
            string earned = user.collectionsData.cardsToClaim.Single();
            // A card the player has already, to be claimed after the earned one.
            var duplicate = collections.GetCard("pe_ship");
            // Dispatching the signal gives the player pe_ship before the claim, so the copy queued
            // next is a duplicate when it is claimed.
            host.app.GetInstance<AddCardToCollectionSignal>().Dispatch(duplicate);
            // Appended after the earned card, so the claim screen handles the earned card first
            // and the duplicate second, which is two cards and four taps.
            user.collectionsData.cardsToClaim.Add(duplicate.id);
            // Read after the setup so that only the duplicate's payout shows in the final balance.
            int currency = user.currency;

            host.Run("press OnCollections");
            Assert.Equal("ClaimCards", Stack(host));
            // Each card: a tap shows it, the next claims it. Once the last is claimed, it closes.
            for (int i = 0; i < 4; i++)
            {
                host.Run("press OnTap");
            }

            Assert.Equal(1, user.collectionsData.unlockedCards[earned]);
            // The duplicate's count stays at 1; the next assertion expects the VeryRare tier's
            // hardCurrencyValue to be paid instead.
            Assert.Equal(1, user.collectionsData.unlockedCards[duplicate.id]);
            Assert.Equal(currency + collections.GetTierInfo(Collection.Card.Tier.VeryRare).hardCurrencyValue, user.currency);
            Assert.Empty(user.collectionsData.cardsToClaim);
            // Claiming the last card closes the claim screen back onto the map stack.
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
            // No round is loaded once the claim ends on the map.
            Assert.Null(host.game);
        }

        [Fact]
        public void ACompletedCollectionsRewardIsClaimedOnceAndRefusedOnceItsCardsAreTradedIn()
        {
            var host = OpenCollections();
            var user = host.app.GetInstance<IUser>();
            // Dispatches only the planet_express cards the player lacks, so every card of that
            // collection ends with a count of at least 1.
            foreach (var card in host.app.GetInstance<ICollections>().GetCollection("planet_express").cards.Where(c => user.collectionsData.GetCardCount(c.id) == 0))
            {
                host.app.GetInstance<AddCardToCollectionSignal>().Dispatch(card);
            }
            int currency = user.currency;

            // The first collection's claim button.
            host.Run("press OnCollectReward 1");
            Assert.Equal("Collections/ClaimRewards", Stack(host));
            // The reward is asserted as 50 currency plus the HotRod ship skin.
            Assert.Equal(currency + 50, user.currency);
            Assert.Contains(ShipId.HotRod, user.shipData.unlockedShipSkins);
            // The tap closes the reward screen back to Collections, so the second press below
            // starts from the same screen.
            host.Run("press OnTap");
            Assert.Equal("Collections", Stack(host));
            host.Run("press OnCollectReward 1");

            Assert.Equal("Collections/ClaimRewards", Stack(host));
            Assert.Equal(currency + 50, user.currency);
            // The first claim took the collection's cards, so pe_fry is back at 0. The second
            // press still opens the reward screen, but the balance stays at currency + 50.
            Assert.Equal(0, user.collectionsData.GetCardCount("pe_fry"));
        }

        [Fact]
        public void APackBoughtInTheCardShopIsClaimedAndWithTooLittleCurrencyTheCurrencyShopOpens()
        {
            var host = OpenCollections();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            var pack = collections.GetCardPack("pack001");
            // The cards owned before buying, used to check that the pack draws only cards the
            // player lacks.
            var owned = user.collectionsData.unlockedCards.Where(c => c.Value > 0).Select(c => c.Key).ToList();
            int currency = user.currency;
            host.Run("press OnAddCards");

            // The shop's buy buttons: the three card offers, then the packs.
            host.Run("press OnBuyClicked 4");
            Assert.Equal("ClaimCards", Stack(host));
            // Button 4 is the first pack, and its price is taken once.
            Assert.Equal(currency - pack.price, user.currency);
            var drawn = new List<string>(user.collectionsData.cardsToClaim);
            // One queued card for each entry of the pack's content.
            Assert.Equal(pack.content.Count, drawn.Count);
            Assert.Empty(drawn.Intersect(owned));
            // Capped at 10 taps so the test cannot loop forever; it stops as soon as the claim
            // screen gives way to the shop.
            for (int i = 0; i < 10 && Stack(host) == "ClaimCards"; i++)
            {
                host.Run("press OnTap");
            }
            Assert.Equal("AddCards", Stack(host));
            // Each drawn card was new, so claiming leaves it at a count of exactly 1.
            Assert.All(drawn, id => Assert.Equal(1, user.collectionsData.GetCardCount(id)));

            // After the first pack the balance is asserted to be too low for the second pack, so
            // the currency shop opens over the card shop. Nothing is spent and nothing is queued.
            host.Run("press OnBuyClicked 5");

            Assert.Equal("AddCards/AddCurrency", Stack(host));
            Assert.Equal(currency - pack.price, user.currency);
            Assert.Empty(user.collectionsData.cardsToClaim);
        }

        [Fact]
        public void ACardsDetailsPageToItsNeighboursButNotBeforeTheFirstCard()
        {
            var host = OpenCollections();
            var uiState = host.app.GetInstance<IUIState>();

            // Card 1 of the list opens the details page on pe_fry.
            host.Run("press OnPressed 1");
            Assert.Equal("Collections/CardDetails", Stack(host));
            Assert.Equal("pe_fry", uiState.collections.cardToShow);
            // pe_fry is the first card, so going left keeps it; going right moves to pe_leela.
            host.Run("press OnGoLeft");
            Assert.Equal("pe_fry", uiState.collections.cardToShow);
            host.Run("press OnGoRight");
            Assert.Equal("pe_leela", uiState.collections.cardToShow);

            host.Run("press OnClose");
            Assert.Equal("Collections", Stack(host));
        }

        [Fact]
        public void ClosingTheCollectionsOpenedFromTheMapLoadsTheMapAgainWhoseButtonsTakePresses()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // The map's collections button shows once a level is won.
            Game.Reach(host, 2);
            host.Run("press OnCollections");
            Assert.Equal("Collections", Stack(host));

            host.Run("press OnClose");
            // A press on the map's add-lives button after the close proves the reloaded map
            // handles input; AddLives then sits on top of the map stack.
            host.Run("press OnAddLives");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddLives", Stack(host));
        }

        [Fact]
        public void AReplayedWinQueuesNoFurtherCard()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            host.Run("start level 1");
            // The first win of the round queues one card and counts one round in the period.
            host.Run("signal HandleMatchEnd Won 1000");

            // A second win signal in the same round adds neither a card nor a round.
            host.Run("signal HandleMatchEnd Won 1500");

            Assert.Single(user.collectionsData.cardsToClaim);
            Assert.Equal(1, user.collectionsData.roundsPlayedInPeriod);
        }

        [Fact]
        public void BuyingACardOfferSpendsItsPriceQueuesTheCardAndClosesItsTier()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            host.Run("start level 1");
            host.Run("signal HandleMatchEnd Won 1000");
            var queued = new List<string>(user.collectionsData.cardsToClaim);
            // Fills the current card offers and their prices for each tier; the Rare entries are
            // read next.
            host.app.GetInstance<UpdateCardOffersSignal>().Dispatch();
            var card = collections.GetCard(user.cardOffers.currentCardOffers[Collection.Card.Tier.Rare]);
            int price = user.cardOffers.currentPrices[Collection.Card.Tier.Rare];
            // Setting the balance to exactly the price makes a full spend leave 0.
            user.currency = price;

            host.app.GetInstance<BuyCardSignal>().Dispatch(true, () => { }, card, price);

            Assert.Equal(0, user.currency);
            queued.Add(card.id);
            // The bought card is appended after the card the win queued, and their order must
            // match.
            Assert.Equal(queued, user.collectionsData.cardsToClaim);
            Assert.True(user.cardOffers.boughtTiers[Collection.Card.Tier.Rare]);
            // Only the bought tier is marked; VeryRare stays open.
            Assert.False(user.cardOffers.boughtTiers[Collection.Card.Tier.VeryRare]);
        }

        /// <summary>
        /// Wins level 1 and claims its card, then wins level 2 (the second round of the period
        /// earns no card) and presses the won screen's collections button.
        /// </summary>
        private static Host OpenCollections()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Play.WinLevel(host, 1);
            host.Run("press OnCollections");
            // The first tap shows level 1's card and the second claims it, which closes the claim
            // screen.
            host.Run("press OnTap");
            host.Run("press OnTap");
            Play.WinLevel(host, 2);
            host.Run("press OnCollections");
            // With no card left to claim, the level 2 won screen's collections button opens
            // Collections directly.
            Assert.Equal("Collections", Stack(host));
            return host;
        }
    }
}
