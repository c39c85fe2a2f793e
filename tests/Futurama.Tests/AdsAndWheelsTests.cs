/*
 * Tests of ad rewards, the ad and diamond wheels, interstitials and crosslinking run the game in a
 * headless host, started either quickly (Game.Start) or through the full start on a new data
 * folder, with Game.Reach or LivesAndCurrencyTests.OutOfLives setting the player up. They act
 * through host.Run text commands (button presses, flow events, bare numbers), through signals
 * dispatched from the app container, or on services directly. They then assert on the user's
 * lives, currency and spin counts, the UI flow's screenStack and views found with
 * FindObjectOfType. Answers such as the ad wheel's status come from dispatching a signal with a
 * ReturnValue holder.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using FyberPlugin;
using Xunit;
using Object = UnityEngine.Object;

namespace Futurama.Tests
{
    /// <summary>
    /// Video ad rewards through the Fyber stand-in, the ad wheel and the diamond wheel spun on
    /// their screen, interstitials and crosslinking. The ad stand-ins have an ad for each request;
    /// a test that switches them to "no ad" switches them back.
    /// </summary>
    public class AdsAndWheelsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it after the test, even after a
        /// failed assert, so a test that sets testNoAd or testNoInterstitial cannot leave the
        /// switch set for the tests after it.
        /// </summary>
        public void Dispose()
        {
            RewardedVideoRequester.testNoAd = false;
            MoPub.testNoInterstitial = false;
        }

        [Fact]
        public void TheAddLivesScreenHidesItsVideoWithNoAd()
        {
            RewardedVideoRequester.testNoAd = true;
            var host = Game.StartFull(Game.NewDataFolder());
            var user = LivesAndCurrencyTests.OutOfLives(host);

            host.Run("press OnAddLives");
            Assert.False(Object.FindObjectOfType<AddLivesView>().watchVideoContainer.activeSelf);
            // With the container hidden, the test expects host.Run to reject a press of
            // OnWatchVideo with an ArgumentException, and lives stay at 0.
            Assert.Throws<ArgumentException>(() => host.Run("press OnWatchVideo"));

            Assert.Equal(0, user.lives);
        }

        [Fact]
        public void AVideoWatchedFromTheAddLivesScreenAtZeroLivesGivesTheVideosLife()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = LivesAndCurrencyTests.OutOfLives(host);

            host.Run("press OnAddLives");
            Assert.True(Object.FindObjectOfType<AddLivesView>().watchVideoContainer.activeSelf);
            host.Run("press OnWatchVideo");

            Assert.Equal(1, user.lives);
        }

        [Fact]
        public void AnAdRewardOfCurrencyAddsTheCurrency()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.currency = 7;

            // The reward goes straight through the signal with no ad shown: 7 + 5 gives 12.
            host.app.GetInstance<HandleVideoAdsRewardSignal>().Dispatch(new HandleVideoAdsReward.Reward { name = RewardId.Cash, amount = 5 });

            Assert.Equal(12, user.currency);
        }

        [Fact]
        public void TheAdWheelSpunAfterAnAdPaysAPrizeOfItsWheelAndOpensLockedUntilItsRechargeTime()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 5);
            var user = host.app.GetInstance<IUser>();
            var rewards = new List<HandleVideoAdsReward.Reward>();
            // The listener collects each ad-reward dispatch, so the test sees exactly what the
            // spin paid.
            host.app.GetInstance<HandleVideoAdsRewardSignal>().AddListener(rewards.Add);
            host.Run("event !AdSpin");

            // The ad-spin event opened the spin window; the rewards are read only after the press
            // and host.Run("300").
            host.Run("press OnSpinButtonPressed");
            host.Run("300");

            var prize = Assert.Single(rewards);
            // The single reward must match one prize of the ad wheel's list for this user by both
            // type and quantity, and the spin count goes from 0 to 1.
            Assert.Contains(host.app.GetInstance<ISettings>().adSpin.GetPrizeList(user), p => p.type == prize.name && p.quantity == prize.amount);
            Assert.Equal(1, user.numberOfAdSpins);

            // After closing, running "60" and reopening, the status is Timer and the spin button
            // is disabled: the one ad spin left the wheel locked.
            host.Run("press OnClose");
            host.Run("60");
            host.Run("event !AdSpin");

            Assert.Equal(GetAdSpinStatus.Status.Timer, AdSpinStatus(host));
            Assert.False(Object.FindObjectOfType<SpinWindowView>().adView.spinButton.enabled);
        }

        [Fact]
        public void ADiamondWheelBoosterPackAddsToEachOfItsThreeBoosts()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            // The booster pack's three boosts; their amounts are taken first so each can be
            // checked as before + 2.
            var boosts = new[] { BoostType.SuperDroneBulletBombRainbow, BoostType.ColorSort, BoostType.SuperDroneDelivery };
            var before = Array.ConvertAll(boosts, b => user.GetBoostData(b).amount);

            host.app.GetInstance<HandleDiamondSpinRewardSignal>().Dispatch(new HandleDiamondSpinReward.Reward { name = RewardId.BoosterPack, amount = 2 });

            for (int i = 0; i < boosts.Length; i++)
            {
                Assert.Equal(before[i] + 2, user.GetBoostData(boosts[i]).amount);
            }
        }

        [Fact]
        public void TheDiamondWheelSpinSpendsItsPriceForAPrizeAndWithTooLittleCurrencySendsTheShopForTheShortfall()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 7);
            var user = host.app.GetInstance<IUser>();
            // Currency of price + 5 pays one spin and leaves 5; with a price of 20, 25 becomes 5
            // and the second press is 15 short.
            int price = host.app.GetInstance<ISettings>().diamondWheel.spinPrice;
            user.currency = price + 5;
            var rewards = new List<HandleDiamondSpinReward.Reward>();
            host.app.GetInstance<HandleDiamondSpinRewardSignal>().AddListener(rewards.Add);
            host.Run("event !AdSpin");

            host.Run("press OnSpinButtonPressed");
            host.Run("300");

            Assert.Equal(5, user.currency);
            Assert.Single(rewards);
            Assert.Equal(1, user.numberOfDiamondSpins);

            // The second press, with 5 below the price, opens AddCurrency over the wheel asking
            // for price - 5, and changes neither the currency nor the spin count.
            host.Run("press OnSpinButtonPressed");

            Assert.Equal("AdSpin/AddCurrency", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(price - 5, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            Assert.Equal(5, user.currency);
            Assert.Equal(1, user.numberOfDiamondSpins);
        }

        [Fact]
        public void ANonPayerPastTheStartingLevelGetsInterstitialsLoadedThenShownFromHisSecondRoundThenNoneUntilTheDelay()
        {
            var host = Game.Start();
            PastTheInterstitialsStartingLevel(host);
            var session = host.app.GetInstance<ISession>();
            var interstitials = host.app.GetInstance<IInterstitialsService>();

            // AddPlayedLevel(0, 0) records the session's first round: loading is asked for, but
            // nothing is shown yet.
            session.AddPlayedLevel(0, 0);
            Assert.Equal(ShouldShowInterstitial.Result.LoadInterstitials, ShouldShow(host));
            // Setting shouldRequestContent lets the service ask for content; the frames below run
            // until it has some.
            interstitials.shouldRequestContent = true;
            // The service requests once a retry period (114 s) has passed since its start at 10 s.
            host.Frames(3150);
            Assert.True(interstitials.contentAvailable);

            // The second round asks to show; the callback has run after one frame, the content is
            // used up, and the check then answers None.
            session.AddPlayedLevel(0, 1);
            Assert.Equal(ShouldShowInterstitial.Result.ShowInterstitials, ShouldShow(host));
            bool continued = false;
            interstitials.Show(() => continued = true, false);
            host.Frames(1);

            Assert.True(continued);
            Assert.False(interstitials.contentAvailable);
            Assert.Equal(ShouldShowInterstitial.Result.None, ShouldShow(host));
        }

        [Fact]
        public void APayerSeesNoInterstitial()
        {
            var host = Game.Start();
            PastTheInterstitialsStartingLevel(host);
            var session = host.app.GetInstance<ISession>();
            session.AddPlayedLevel(0, 0);
            session.AddPlayedLevel(0, 1);
            Assert.Equal(ShouldShowInterstitial.Result.ShowInterstitials, ShouldShow(host));

            // The tracking service is rebound on the app container after the first check, so the
            // None answer shows both that the check reads the service again on each dispatch and
            // that a payer gets no interstitial.
            host.app.Bind<ITrackingService>().ToValue(new PayerTracking()).CrossContext();

            Assert.Equal(ShouldShowInterstitial.Result.None, ShouldShow(host));
        }

        [Fact]
        public void TheAddLivesScreenClosedAtZeroLivesAsksForTheCrosslinkingInterstitialAndClosesPastIt()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            LivesAndCurrencyTests.OutOfLives(host);
            var crosslinking = host.app.GetInstance<ICrosslinkingInterstitialsService>();
            host.Run("press OnAddLives");
            // Closing the add-lives screen at zero lives asks the crosslinking service for
            // content.
            host.Run("press OnClose");
            // The service requests once its retry period (60 s) has passed.
            host.Run("1800");
            Assert.True(crosslinking.contentAvailable);

            // With content there, the second close goes through the interstitial and the flow ends
            // back on WorldMap.
            host.Run("press OnAddLives");
            host.Run("press OnClose");

            Assert.StartsWith("WorldMap", host.app.GetInstance<IUIFlow>().screenStack);
        }

        /// <summary>
        /// Both query helpers dispatch a signal carrying a ReturnValue holder and read its value
        /// right after Dispatch, so they need the command to fill it during the dispatch.
        /// </summary>
        private static GetAdSpinStatus.Status AdSpinStatus(Headless.Host host)
        {
            var status = new ReturnValue<GetAdSpinStatus.Status>();
            host.app.GetInstance<GetAdSpinStatusSignal>().Dispatch(status);
            return status.value;
        }

        private static ShouldShowInterstitial.Result ShouldShow(Headless.Host host)
        {
            var result = new ReturnValue<ShouldShowInterstitial.Result>();
            host.app.GetInstance<ShouldShowInterstitialSignal>().Dispatch(result);
            return result.value;
        }

        /// <summary>
        /// Scores in five worlds put the player at world 4, past the starting level.
        /// </summary>
        private static void PastTheInterstitialsStartingLevel(Headless.Host host)
        {
            var user = host.app.GetInstance<IUser>();
            // Clearing first makes the world count exactly five whatever the start left; the
            // assert checks the result against the settings' starting world level rather than
            // assuming that level.
            user.levelScores.Clear();
            for (int world = 0; world < 5; world++)
            {
                user.levelScores.Add(new List<int> { 100 });
            }
            Assert.True(user.highestWorldLevel > host.app.GetInstance<ISettings>().interstitialsStartingWorldLevel);
        }

        /// <summary>
        /// A player who has paid, as the tracking service reports one.
        /// </summary>
        private class PayerTracking : Alsanor.Futurama.Service.Headless.HeadlessTrackingService, ITrackingService
        {
            /// <summary>
            /// PayerTracking lists ITrackingService again, which lets this explicit implementation
            /// replace the base class's playerIsPayer for calls through the interface while the
            /// base class keeps the rest.
            /// </summary>
            bool ITrackingService.playerIsPayer
            {
                get { return true; }
            }
        }
    }
}
