using System;
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using FyberPlugin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Video ad rewards through the Fyber stand-in, the ad wheel's recharge, the diamond wheel's
    /// reward, interstitials and crosslinking. The ad stand-ins report no ad unless a test sets
    /// one; each test that sets one clears it again.
    /// </summary>
    public class AdsAndWheelsTests : IDisposable
    {
        public void Dispose()
        {
            RewardedVideoRequester.testAdAvailable = false;
            VirtualCurrencyRequester.testCurrencyResponse = null;
            MoPub.testInterstitialAvailable = false;
        }

        [Fact]
        public void AWatchedVideoAdGrantsItsLivesUpToTheMaximum()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            int maxLives = host.app.GetInstance<ILives>().maxLives;
            user.lives = maxLives - 2;
            RewardedVideoRequester.testAdAvailable = true;
            VirtualCurrencyRequester.testCurrencyResponse = new VirtualCurrencyResponse { CurrencyId = "lives", DeltaOfCoins = 1 };

            var videoAds = host.app.GetInstance<IVideoAdsService>();
            videoAds.Refresh();
            Assert.Equal(VideoAdsService.State.OffersAvailable, videoAds.GetState());
            WatchForLives(host, videoAds);

            Assert.Equal(maxLives - 1, user.lives);
            Assert.Equal(VideoAdsService.State.AwardedCurrency, videoAds.GetState());

            // The next ad grants past the maximum only up to it.
            VirtualCurrencyRequester.testCurrencyResponse.DeltaOfCoins = 3;
            videoAds.Refresh();
            WatchForLives(host, videoAds);

            Assert.Equal(maxLives, user.lives);
        }

        [Fact]
        public void WithNoAdAvailableWatchingGrantsNothing()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.lives = 1;
            VirtualCurrencyRequester.testCurrencyResponse = new VirtualCurrencyResponse { CurrencyId = "lives", DeltaOfCoins = 1 };
            var videoAds = host.app.GetInstance<IVideoAdsService>();
            var status = new ReturnValue<GetAdSpinStatus.Status>();

            host.app.GetInstance<GetAdSpinStatusSignal>().Dispatch(status);
            WatchForLives(host, videoAds);

            Assert.Equal(VideoAdsService.State.OffersUnavailable, videoAds.GetState());
            Assert.Equal(GetAdSpinStatus.Status.AdsUnavailable, status.value);
            Assert.Equal(1, user.lives);
        }

        [Fact]
        public void AnAdRewardOfCurrencyAddsTheCurrency()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.currency = 7;

            host.app.GetInstance<HandleVideoAdsRewardSignal>().Dispatch(new HandleVideoAdsReward.Reward { name = RewardId.Cash, amount = 5 });

            Assert.Equal(12, user.currency);
        }

        [Fact]
        public void TheAdWheelCannotBeSpunAgainBeforeItsRechargeTime()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var settings = host.app.GetInstance<ISettings>();
            RewardedVideoRequester.testAdAvailable = true;
            host.app.GetInstance<IVideoAdsService>().Refresh();
            Assert.Equal(GetAdSpinStatus.Status.AdsAvailable, AdSpinStatus(host));

            // A spin sets the next one at now plus the recharge time.
            user.nextAdSpinAt = Alsanor.ThreadSafe.Time.EpochTime() + settings.adSpin.rechargeTimeSeconds;
            Assert.Equal(GetAdSpinStatus.Status.Timer, AdSpinStatus(host));

            user.nextAdSpinAt = Alsanor.ThreadSafe.Time.EpochTime() - 1;
            Assert.Equal(GetAdSpinStatus.Status.AdsAvailable, AdSpinStatus(host));
        }

        [Fact]
        public void ADiamondWheelBoosterPackAddsToEachOfItsThreeBoosts()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var boosts = new[] { BoostType.SuperDroneBulletBombRainbow, BoostType.ColorSort, BoostType.SuperDroneDelivery };
            var before = Array.ConvertAll(boosts, b => user.GetBoostData(b).amount);

            host.app.GetInstance<HandleDiamondSpinRewardSignal>().Dispatch(new HandleDiamondSpinReward.Reward { name = RewardId.BoosterPack, amount = 2 });

            for (int i = 0; i < boosts.Length; i++)
            {
                Assert.Equal(before[i] + 2, user.GetBoostData(boosts[i]).amount);
            }
        }

        [Fact]
        public void TheDiamondWheelsSpinButtonWithTooLittleCurrencySendsTheShopForTheShortfallAndSpendsNothing()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var settings = host.app.GetInstance<ISettings>();
            var unlock = LevelDataProvider.CalculateWorldLevelPair(settings.diamondWheel.unlockedAtGlobalLevel);
            user.SetScore(unlock.world, unlock.level, 100);
            user.currency = settings.diamondWheel.spinPrice - 1;
            int lives = user.lives;
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);
            SpinWindowScreen window = null;
            TestUIRoot.Install(host, "Prefabs/UI/AdSpin", () => window = SpinWindowScreen.New(settings.diamondWheel.prizes.Count));
            host.Run("event !AdSpin");
            Assert.Equal("AdSpin", host.app.GetInstance<IUIFlow>().screenStack);

            window.diamondView.OnSpinButtonPressed();
            host.Run("60");

            Assert.Contains("!OutOfCurrency", events);
            Assert.Equal(1, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            Assert.Equal(settings.diamondWheel.spinPrice - 1, user.currency);
            Assert.Equal(lives, user.lives);
            Assert.Equal(0, user.numberOfDiamondSpins);
        }

        [Fact]
        public void ANonPayerPastTheStartingLevelGetsInterstitialsLoadedThenShownFromHisSecondRoundThenNoneUntilTheDelay()
        {
            var host = Game.Start();
            PastTheInterstitialsStartingLevel(host);
            var session = host.app.GetInstance<ISession>();
            var interstitials = host.app.GetInstance<IInterstitialsService>();
            MoPub.testInterstitialAvailable = true;

            session.AddPlayedLevel(0, 0);
            Assert.Equal(ShouldShowInterstitial.Result.LoadInterstitials, ShouldShow(host));
            interstitials.shouldRequestContent = true;
            // The service requests once a retry period (114 s) has passed since its start at 10 s.
            host.Frames(3150);
            Assert.True(interstitials.contentAvailable);

            session.AddPlayedLevel(0, 1);
            Assert.Equal(ShouldShowInterstitial.Result.ShowInterstitials, ShouldShow(host));
            bool continued = false;
            interstitials.Show(() => continued = true, false);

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

            host.app.Bind<ITrackingService>().ToValue(new PayerTracking()).CrossContext();

            Assert.Equal(ShouldShowInterstitial.Result.None, ShouldShow(host));
        }

        [Fact]
        public void WithCrosslinkingOffTheContinuationRunsAtOnce()
        {
            var host = Game.Start();
            MoPub.testInterstitialAvailable = true;
            var crosslinking = host.app.GetInstance<ICrosslinkingInterstitialsService>();
            crosslinking.shouldRequestContent = true;
            // The service requests once a retry period (60 s) has passed since its start at 10 s.
            host.Frames(1550);
            Assert.True(crosslinking.contentAvailable);
            bool continued = false;

            host.app.GetInstance<ShowCrosslinkingInterstitialSignal>().Dispatch(() => continued = true, false);

            Assert.True(continued);
            // Not shown: the ad is still there.
            Assert.True(crosslinking.contentAvailable);
        }

        /// <summary>
        /// What the add-lives screen's watch button does: show the ad, and grant its amount as lives.
        /// </summary>
        private static void WatchForLives(Headless.Host host, IVideoAdsService videoAds)
        {
            var handleReward = host.app.GetInstance<HandleVideoAdsRewardSignal>();
            videoAds.ShowAd((rewardId, amount) => handleReward.Dispatch(new HandleVideoAdsReward.Reward { name = RewardId.Lives, amount = amount }));
        }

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
        /// Scores in five worlds put the player at world 4, past the default starting level (world 3,
        /// level 1).
        /// </summary>
        private static void PastTheInterstitialsStartingLevel(Headless.Host host)
        {
            var user = host.app.GetInstance<IUser>();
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
            bool ITrackingService.playerIsPayer
            {
                get { return true; }
            }
        }

        /// <summary>
        /// The prize-wheel window with its diamond wheel shown: the real DiamondWheelView, with the
        /// parts its prefab would hold as blank objects.
        /// </summary>
        private class SpinWindowScreen : WireableView, ISpinWindowView
        {
            public AdSpinView adView { get { return null; } }
            public DiamondWheelView diamondView { get; private set; }
            public ISpinView currentWheel { get { return diamondView; } }

            public void ToggleActiveWheel(bool animate) { }

            public void ShowDiamondWheel()
            {
                diamondView.Show(true);
            }

            public static SpinWindowScreen New(int prizes)
            {
                var wheel = Part<AdSpinWheel>();
                wheel.wheelRota = new GameObject("wheelRota");
                wheel.spinButton = new GameObject("spinButton");
                wheel.prizeIcons = new GameObject[prizes];
                wheel.prizeLabels = Array.ConvertAll(new int[prizes], i => Part<TextMeshProUGUI>());
                var item = Part<JackpotProgressItem>();
                item.fillContainer = Part<Image>().gameObject;
                item.backgroundContainer = new GameObject("background");
                var jackpot = Part<JackpotProgressView>();
                jackpot.jackpotProgressItemPrefab = item.gameObject;
                jackpot.jackpotProgressContainer = new GameObject("container");

                var view = Part<DiamondWheelView>();
                view.wheel = wheel;
                view.jackpotProgressView = jackpot;
                view.jackpotPrizes = new List<GameObject>();
                view.timerWheel = new GameObject("timerWheel");
                view.headLineLightsAnim = Part<Animation>();
                view.spinButton = Part<Image>().gameObject.AddComponent<Button>();
                view.speechbubble = (RectTransform)new GameObject("speechbubble").transform;
                view.speechbubbleArrow = (RectTransform)new GameObject("speechbubbleArrow").transform;
                view.unlimitedLivesMinutesLabels = new TextMeshProUGUI[0];
                view.timerWheelLabel = view.spinButtonLabel = view.devilLabel = view.titleLabel = view.titleAdditionLabel =
                    view.buttonLabel = view.spinPriceLabel = view.jackpotRewardQuantityLabel = Part<TextMeshProUGUI>();
                foreach (var part in new Component[] { wheel, jackpot, view })
                {
                    part.gameObject.SetActive(true);
                }

                var window = TestUIRoot.NewLayout<SpinWindowScreen>();
                window.diamondView = view;
                return window;
            }

            /// <summary>
            /// A component on an object of its own, not yet awake.
            /// </summary>
            private static T Part<T>() where T : Component
            {
                var holder = new GameObject(typeof(T).Name);
                holder.SetActive(false);
                return holder.AddComponent<T>();
            }
        }
    }
}
