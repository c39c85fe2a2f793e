/*
 * Checks lives and currency from both the plain start (Game.Start) and the full start. It covers
 * losing and refilling lives, unlimited lives, and the add-lives and shop screens at zero lives.
 * It also covers store purchases that fail or pass, offers, the starter pack and the daily bucks
 * subscription. Purchase results come from two static switches: Paid turns the store and receipt
 * check to success for one action and sets both back to failing afterwards, so any press made
 * outside Paid reaches an unpaid store. OutOfLives sets lives to zero with the next life 600
 * seconds after Now, which reads the thread-safe clock's epoch time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Services.InAppPurchase;
using Alsanor.Services.Payment;
using Headless;
using Xunit;
using Object = UnityEngine.Object;
using static Futurama.Tests.Game;

namespace Futurama.Tests
{
    public class LivesAndCurrencyTests
    {
        [Fact]
        public void ALostRoundTakesOneLifeAndALifeComesBackAfterTheRefillTime()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();

            // A fresh user starts with 5 lives, so one lost round leaves 4.
            Play.LoseARound(host, 1);

            Assert.Equal(4, user.lives);
            int refill = host.app.GetInstance<ILives>().livesRefillTimeSeconds;
            // The next life is due one refill period after the loss. The 5-second margin allows
            // for time spent during the round: with refill R, the gap must lie between R - 5 and
            // R.
            Assert.InRange(user.nextLifeAt - Now(), refill - 5, refill);

            host.Run("30");
            // Running further frames alone does not bring the life back.
            Assert.Equal(4, user.lives);

            host.Run("wait " + refill);

            // After waiting the refill time, the life returns and the count is back to 5.
            Assert.Equal(5, user.lives);
        }

        [Fact]
        public void UnlimitedLivesKeepTheCountDuringTheirTimeAndEndAfterIt()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();

            // Unlimited lives are started for 600 seconds before the loss, so the lost round takes
            // no life.
            host.Run("signal BeginUnlimitedLives 600");
            Play.LoseARound(host, 1);

            Assert.Equal(5, user.lives);
            Assert.True(user.IsUnlimitedLivesActive());

            // Their time has passed.
            user.unlimitedLivesEnd = Now() - 1;
            // With the end already one second in the past, the next frames clear both fields to
            // zero.
            host.Run("30");

            Assert.Equal(0, user.unlimitedLivesEnd);
            Assert.Equal(0, user.unlimitedLivesLast);
        }

        [Fact]
        public void UnlimitedLivesOfMoreThanADayShowTheirWholeHoursOnTheHUD()
        {
            var host = Game.StartFull(Game.NewDataFolder());

            // 90000 seconds is 25 hours. The regex accepts 25:00:00 and also 24:59:ss in case a
            // second has passed, and it expects the hours to stay above 24 rather than wrap.
            host.Run("signal BeginUnlimitedLives 90000");

            Assert.Matches("timeToNextLifeLabel \"(24:59:\\d\\d|25:00:00)\"", host.Describe());
        }

        [Fact]
        public void AtNoLivesALevelsNodeOpensItsStartScreenWhosePlayOpensTheAddLivesScreenInsteadOfTheRound()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 2);
            // The level is reached first so its node is unlocked, and then the lives are emptied.
            OutOfLives(host);

            host.Run("start level 2");
            Assert.Equal("Game/Start", Stack(host));
            host.Run("press OnStart");

            // Play stacks the add-lives screen over the start screen instead of starting the
            // round, and the game is left not starting.
            Assert.Equal("Game/Start/AddLives", Stack(host));
            Assert.False(host.app.GetInstance<IGame>().starting);
            host.Run("press OnClose");
            // Closing the add-lives screen returns to the start screen, not to the map.
            Assert.Equal("Game/Start", Stack(host));
        }

        [Fact]
        public void AtNoLivesTheAddLivesScreenSellsAFullRefillForItsPrice()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = OutOfLives(host);
            int currency = user.currency;

            host.Run("press OnAddLives");
            Assert.True(Object.FindObjectOfType<AddLivesView>().buyLivesContainer.activeSelf);
            // The buy container is active only while lives are empty. Buying fills lives to
            // maxLives and takes livesRefillPrice from the currency.
            host.Run("press OnBuyLives");

            Assert.Equal(host.app.GetInstance<ILives>().maxLives, user.lives);
            Assert.Equal(currency - host.app.GetInstance<IPricing>().livesRefillPrice, user.currency);
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
        }

        [Fact]
        public void WithTooLittleCurrencyTheRefillOpensTheShopForTheShortfallAndBuysOnceAPackageIsPaid()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = OutOfLives(host);
            // 10 is set below the refill price, so the refill cannot be paid from what is held.
            user.currency = 10;
            int price = host.app.GetInstance<IPricing>().livesRefillPrice;

            host.Run("press OnAddLives");
            host.Run("press OnBuyLives");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddLives/AddCurrency", Stack(host));
            // The shop is opened for the shortfall, price - 10, and no life is granted yet.
            Assert.Equal(price - 10, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            Assert.Equal(0, user.lives);

            // The first package, 100, paid.
            Paid(() => host.Run("press OnBuyButtonClicked 1"));
            // The paid package passes both switches, so the success screen is stacked on the shop.
            Assert.EndsWith("/PurchaseSuccessful", Stack(host));
            host.Run("press OnClose");

            Assert.Equal(host.app.GetInstance<ILives>().maxLives, user.lives);
            // The refill is bought after the package: 10 held, plus 100 from the package, minus
            // the price.
            Assert.Equal(10 + 100 - price, user.currency);
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
        }

        [Fact]
        public void AFailedPurchaseInTheShopTheRefillOpenedShowsTheAddLivesScreenAgainWhoseCloseLeadsToTheStartScreen()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 2);
            OutOfLives(host).currency = 10;
            host.Run("start level 2");
            host.Run("press OnStart");
            host.Run("press OnBuyLives");
            // Made outside Paid, so the store fails and the failed screen stacks over the whole
            // chain.
            host.Run("press OnBuyButtonClicked 1");
            Assert.Equal("Game/Start/AddLives/AddCurrency/PurchaseInProgress/PurchaseFailed", Stack(host));

            host.Run("press OnClose");
            Assert.Equal("Game/Start/AddLives", Stack(host));
            // Each close steps back one layer: from the failed purchase to add lives, then to the
            // start screen.
            host.Run("press OnClose");

            Assert.Equal("Game/Start", Stack(host));
        }

        [Fact]
        public void AskingFriendsLogsInFirstThenSendsTheRequestsFromTheFriendsScreen()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            OutOfLives(host);
            host.Run("press OnAddLives");

            host.Run("press OnAskFriends");

            // The first ask logs in and does not open the friends screen. The check matches "MFS"
            // anywhere in the stack string.
            Assert.Equal(FacebookState.LoggedIn, host.app.GetInstance<IFacebookService>().state);
            Assert.DoesNotContain("MFS", Stack(host));

            // The login's reward popup, then the button again.
            host.Run("press OnClose");
            host.Run("press OnAskFriends");
            // With the login done, the same button opens the friends screen over add lives, and
            // sending closes it.
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddLives/MFS", Stack(host));
            host.Run("press OnSend");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddLives", Stack(host));
        }

        [Fact]
        public void AShopPackageGoesToTheStoreWhichAnswersNotPaidSoTheFailedScreenShowsAndNothingIsGranted()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;

            host.Run("press OnAddCurrency");
            // Outside Paid the store answers unpaid, so the currency stays the same.
            host.Run("press OnBuyButtonClicked 2");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddCurrency/PurchaseInProgress/PurchaseFailed", Stack(host));
            Assert.Equal(currency, user.currency);

            // The retry ends the failed purchase and starts it again.
            host.Run("press OnRetry");
            // After a retry the stack is the same as before, because the new attempt fails again.
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddCurrency/PurchaseInProgress/PurchaseFailed", Stack(host));
            host.Run("press OnClose");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
        }

        [Fact]
        public void AFailedDailyBucksPurchaseFromTheShopsRowGoesBackToTheShop()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // The shop offers the subscription from level 18 on: the ship goes there.
            Game.Reach(host, 18);
            host.Run("start level 18");
            // The level's start screen opens over the map and is cancelled before the shop is
            // opened.
            host.Run("press OnCancel");
            host.Run("press OnAddCurrency");

            // The subscription's row comes after the offer's.
            host.Run("press OnBuyButtonClicked 2");
            Assert.EndsWith("/PurchaseFailed", Stack(host));
            host.Run("press OnClose");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddCurrency", Stack(host));
        }

        [Fact]
        public void AFailedPurchaseInTheShopOverTheDailyBucksPopupsFailedPurchaseStepsBackFromTheUpperLayer()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 18);
            Play.WinLevel(host, 18);
            host.Run("press OnNext");
            host.Run("press OnBuy");
            host.Run("press OnClose");
            // The shop's daily bucks row fails too: two layers hold PurchaseFailed.
            host.Run("press OnBuyButtonClicked 2");
            // The daily bucks popup's failed purchase stays beneath the shop, so the stack holds
            // PurchaseFailed twice.
            Assert.Equal("DailyBucksPopup/PurchaseInProgress/PurchaseFailed/AddCurrency/PurchaseInProgress/PurchaseFailed", Stack(host));

            host.Run("press OnClose");

            // One close removes only the upper purchase layers and keeps the lower PurchaseFailed.
            Assert.Equal("DailyBucksPopup/PurchaseInProgress/PurchaseFailed/AddCurrency", Stack(host));
        }

        [Fact]
        public void APaidShopPackageWhoseReceiptFailsTheCheckGrantsNothing()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;
            host.Run("press OnAddCurrency");

            // Only the store's switch is turned on. The receipt check keeps its failing value, so
            // a paid purchase is still refused and nothing is granted. The finally sets the switch
            // back even if the press throws.
            AlsanorPurchasing.testPurchaseResult = true;
            try
            {
                host.Run("press OnBuyButtonClicked 1");
            }
            finally
            {
                AlsanorPurchasing.testPurchaseResult = false;
            }

            Assert.EndsWith("/PurchaseFailed", Stack(host));
            Assert.Equal(currency, user.currency);
        }

        [Fact]
        public void TheOfferScreenSellsTheOffersPackageOnceWhenPaid()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 2);
            // Offers are computed after level 2 is reached, which gives the user an offer to buy.
            host.Run("signal UpdateOffers");
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;

            host.Run("event !ShowOffer");
            Paid(() => host.Run("press OnPurchase"));

            Assert.EndsWith("/Offer/PurchaseInProgress/PurchaseSuccessful", Stack(host));
            // The offer's package adds 150. Afterwards offerAvailable is false, so it cannot be
            // bought again.
            Assert.Equal(currency + 150, user.currency);
            host.Run("press OnClose");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
            Assert.False(host.app.GetInstance<IOffers>().offerAvailable);
        }

        [Fact]
        public void TheOfferScreenOpenedWithoutAnOfferStillCloses()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // No offer has been computed, yet the screen still opens and its quit returns to the
            // map.
            Assert.False(host.app.GetInstance<IOffers>().offerAvailable);

            host.Run("event !ShowOffer");
            host.Run("press OnQuit");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
        }

        [Fact]
        public void TheStarterPackShowsOnTheStartAfterItsUnlockLevelAndGrantsItsContentWhenPaid()
        {
            string data = Game.NewDataFolder();
            var first = Game.StartFull(data);
            Game.Reach(first, 23);
            // Reaching level 23 is saved and the app restarted, so the starter pack is shown on
            // the next start.
            first.app.GetInstance<SaveUserSignal>().Dispatch(true);
            first.Frames(10);

            var host = Game.StartFull(data);
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;
            int tileClears = user.GetBoostData(BoostType.TileClear).amount;
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/StarterPack", Stack(host));

            Paid(() => host.Run("press OnPurchase"));

            Assert.True(user.hasBoughtStarterPack);
            Assert.Equal(currency + 200, user.currency);
            // The pack grants 200 currency, 3 tile clears and unlimited lives.
            Assert.Equal(tileClears + 3, user.GetBoostData(BoostType.TileClear).amount);
            Assert.True(user.IsUnlimitedLivesActive());
        }

        [Fact]
        public void DailyBucksBoughtAfterLevelEighteenAreClaimedFromTheShopOnceADay()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 18);
            Play.WinLevel(host, 18);
            host.Run("press OnNext");
            // Winning level 18 and pressing next shows the daily bucks popup.
            Assert.Equal("DailyBucksPopup", Stack(host));
            var user = host.app.GetInstance<IUser>();

            Paid(() => host.Run("press OnBuy"));
            host.Run("press OnClose");
            // Closing after the paid buy leaves the shop on top.
            Assert.EndsWith("/AddCurrency", Stack(host));
            int currency = user.currency;
            // The subscription's row comes after the offer's.
            host.Run("press OnBuyButtonClicked 2");
            Assert.EndsWith("/DailyBucksClaim", Stack(host));
            host.Run("press OnClaim");
            // Claim is pressed twice, but the currency rises by bucksAmount only once.
            host.Run("press OnClaim");

            Assert.Equal(currency + host.app.GetInstance<IPricing>().dailyBucksPack.bucksAmount, user.currency);
        }

        [Fact]
        public void AnOfferIsChosenByThePlayersSpendingAndLevel()
        {
            // A player who has spent nothing gets the first group their level reaches, never the
            // payers' group.
            Assert.Null(OfferPackageAtLevel(-1));
            // An index of -1 sets no score, so no package is chosen. An index of 0 gives the basic
            // group.
            Assert.Equal("offer_basic", OfferPackageAtLevel(0));
            // A first score at index 4 reaches the advanced group.
            Assert.Equal("offer_advanced", OfferPackageAtLevel(4));
        }

        [Fact]
        public void TheChosenOfferPackageStaysPinnedAsTheLevelRises()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.SetScore(0, 0, 100);
            host.Run("signal UpdateOffers");

            user.SetScore(0, 4, 100);
            // Raising the level to index 4 after a package was chosen does not replace it:
            // offer_basic stays in the offers model and in the user's saved id.
            host.Run("signal UpdateOffers");

            Assert.Equal("offer_basic", host.app.GetInstance<IOffers>().currentPackage.id);
            Assert.Equal("offer_basic", user.offerPackageId);
        }

        private static string OfferPackageAtLevel(int levelIndex)
        {
            var host = Game.Start();
            // A negative index skips scoring, so the offers are computed for a user with no level
            // won.
            if (levelIndex >= 0)
            {
                host.app.GetInstance<IUser>().SetScore(0, levelIndex, 100);
            }
            host.Run("signal UpdateOffers");
            var package = host.app.GetInstance<IOffers>().currentPackage;
            // Returns null when no package was chosen, otherwise the package's id.
            return package == null ? null : package.id;
        }

        internal static IUser OutOfLives(Host host)
        {
            var user = host.app.GetInstance<IUser>();
            user.lives = 0;
            // The next life is set 600 seconds in the future, so lives are not refilled while the
            // test runs.
            user.nextLifeAt = Now() + 600;
            return user;
        }

        /// <summary>
        /// The store pays, and the receipt passes its check, for the presses the action makes.
        /// </summary>
        private static void Paid(Action presses)
        {
            AlsanorPurchasing.testPurchaseResult = true;
            // Both switches are needed: the store must pay and the receipt must pass its check.
            PaymentValidation.testValidationResult = PaymentValidationResult.Success;
            try
            {
                presses();
            }
            finally
            {
                AlsanorPurchasing.testPurchaseResult = false;
                // The failing values are set back in finally, so a throwing action does not leave
                // later presses paid.
                PaymentValidation.testValidationResult = PaymentValidationResult.Failure;
            }
        }

        private static int Now()
        {
            return Alsanor.ThreadSafe.Time.EpochTime();
        }
    }
}
