using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Services.InAppPurchase;
using Alsanor.Services.Payment;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    public class LivesAndCurrencyTests
    {
        [Fact]
        public void ALostRoundTakesOneLifeAndALifeComesBackAfterTheRefillTime()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();

            Play.LoseARound(host, 1);

            Assert.Equal(4, user.lives);
            int refill = host.app.GetInstance<ILives>().livesRefillTimeSeconds;
            Assert.InRange(user.nextLifeAt - Now(), refill - 5, refill);

            host.Run("30");
            Assert.Equal(4, user.lives);

            host.Run("wait " + refill);

            Assert.Equal(5, user.lives);
        }

        [Fact]
        public void UnlimitedLivesKeepTheCountDuringTheirTimeAndEndAfterIt()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();

            host.Run("signal BeginUnlimitedLives 600");
            Play.LoseARound(host, 1);

            Assert.Equal(5, user.lives);
            Assert.True(user.IsUnlimitedLivesActive());

            // Their time has passed.
            user.unlimitedLivesEnd = Now() - 1;
            host.Run("30");

            Assert.Equal(0, user.unlimitedLivesEnd);
            Assert.Equal(0, user.unlimitedLivesLast);
        }

        [Fact]
        public void BuyingLivesWithEnoughCurrencyFillsThem()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            int price = host.app.GetInstance<IPricing>().livesRefillPrice;
            Play.LoseARound(host, 1);
            user.currency = price + 10;
            bool bought = false;

            host.app.GetInstance<BuyLivesSignal>().Dispatch(() => bought = true);

            Assert.True(bought);
            Assert.Equal(5, user.lives);
            Assert.Equal(10, user.currency);
        }

        [Fact]
        public void BuyingLivesWithTooLittleCurrencyOpensTheShopAndRechecksAfterAPurchase()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(e => events.Add(e));
            Play.LoseARound(host, 1);
            bool bought = false;

            host.app.GetInstance<BuyLivesSignal>().Dispatch(() => bought = true);

            Assert.Contains("!OutOfCurrency", events);
            Assert.False(bought);
            Assert.Equal(4, user.lives);
            Assert.Equal(0, user.currency);

            // The shop sells currency, then reports the purchase.
            Pay(host, "currency_small");
            host.app.GetInstance<IUIState>().addCurrency.onPurchaseFinished(true);

            Assert.True(bought);
            Assert.Equal(5, user.lives);
            Assert.Equal(100 - host.app.GetInstance<IPricing>().livesRefillPrice, user.currency);
        }

        [Fact]
        public void AStorePurchaseGrantsNothingWhileTheStoreAnswersNotPaid()
        {
            var host = Game.Start();
            var results = ListenToPurchases(host);

            Buy(host, "currency_small");

            Assert.Equal(new[] { PaymentService.PurchaseResult.Failed }, results);
            Assert.Equal(0, host.app.GetInstance<IUser>().currency);
        }

        [Fact]
        public void AStorePurchaseGrantsItsPackageWhenPaid()
        {
            var host = Game.Start();
            var results = ListenToPurchases(host);

            Pay(host, "currency_medium");

            Assert.Equal(new[] { PaymentService.PurchaseResult.Success }, results);
            Assert.Equal(550 + 50, host.app.GetInstance<IUser>().currency);
        }

        [Fact]
        public void APaidPurchaseWhoseReceiptFailsTheCheckGrantsNothing()
        {
            var host = Game.Start();
            var results = ListenToPurchases(host);

            AlsanorPurchasing.testPurchaseResult = true;
            try
            {
                Buy(host, "currency_small");
            }
            finally
            {
                AlsanorPurchasing.testPurchaseResult = false;
            }

            Assert.Equal(new[] { PaymentService.PurchaseResult.Failed }, results);
            Assert.Equal(0, host.app.GetInstance<IUser>().currency);
        }

        [Fact]
        public void AnOfferIsChosenByThePlayersSpendingAndLevel()
        {
            // A player who has spent nothing gets the first group their level reaches, never the
            // payers' group.
            Assert.Null(OfferPackageAtLevel(-1));
            Assert.Equal("offer_basic", OfferPackageAtLevel(0));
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
            host.Run("signal UpdateOffers");

            Assert.Equal("offer_basic", host.app.GetInstance<IOffers>().currentPackage.id);
            Assert.Equal("offer_basic", user.offerPackageId);
        }

        private static string OfferPackageAtLevel(int levelIndex)
        {
            var host = Game.Start();
            if (levelIndex >= 0)
            {
                host.app.GetInstance<IUser>().SetScore(0, levelIndex, 100);
            }
            host.Run("signal UpdateOffers");
            var package = host.app.GetInstance<IOffers>().currentPackage;
            return package == null ? null : package.id;
        }

        private static List<PaymentService.PurchaseResult> ListenToPurchases(Host host)
        {
            var results = new List<PaymentService.PurchaseResult>();
            host.app.GetInstance<PurchaseFinishedSignal>().AddListener((result, productId) => results.Add(result));
            return results;
        }

        // What the store screen does: loads the products, then buys one.
        private static void Buy(Host host, string productId)
        {
            var payment = host.app.GetInstance<IPaymentService>();
            payment.RequestProductInfo(host.app.GetInstance<IPricing>().productInfos);
            payment.Buy(productId);
        }

        private static void Pay(Host host, string productId)
        {
            AlsanorPurchasing.testPurchaseResult = true;
            PaymentValidation.testValidationResult = PaymentValidationResult.Success;
            try
            {
                Buy(host, productId);
            }
            finally
            {
                AlsanorPurchasing.testPurchaseResult = false;
                PaymentValidation.testValidationResult = PaymentValidationResult.Failure;
            }
        }

        private static int Now()
        {
            return Alsanor.ThreadSafe.Time.EpochTime();
        }
    }
}
