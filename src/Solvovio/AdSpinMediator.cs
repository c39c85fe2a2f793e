/*
 * Runs the spin-the-wheel window, which has two wheels on one view. The ad wheel is spun by
 * watching a video ad and is then locked behind a recharge timer. The diamond wheel is spun by
 * paying currency. OnRegister and SwitchWheel choose the active wheel, then TearDown, WireUp and
 * RefreshView move the event handlers to that wheel and fill it from settings and user data. A
 * spin goes from OnSpinButtonPressed, which charges currency or starts an ad that SlowUpdate
 * polls, to OnAdFinished, which picks the prize and starts the animation; the view's spin-end and
 * apply-reward events then show and grant the prize and any jackpot. The _state field gates input
 * and polling, and most follow-up steps run through delayedExecution after fixed delays.
 */
using System;
using System.Collections.Generic;
using static Alsanor.Solvovio.Settings.AdSpin;
using strange.extensions.mediation.impl;
using UnityEngine;
using Alsanor.Solvovio;
using Alsanor.ThreadSafe;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// _diamondWheelActive is set in WireUp from the runtime type of the view's current wheel, and
    /// it decides which settings, user counters and localization keys every method below uses.
    /// </summary>
    public class AdSpinMediator : ManagedMediator<ISpinWindowView>
    {
        /// <summary>
        /// Seconds to wait after a prize is applied before the wheel resets or the ad cooldown
        /// starts. It is also the loading-screen finish delay and the delay before the first devil
        /// text.
        /// </summary>
        public const float RESET_WHEEL_DELAY = 1f;
        public const float RESET_TIMER_DELAY = 1f;

        public const float SWITCH_WHEEL_DELAY = 2.5f;

        /// <summary>
        /// Seconds between applying a regular prize and dispatching the jackpot prize. On a jackpot
        /// spin it is added to the reset delays, so the wheel waits while the jackpot plays.
        /// </summary>
        public const float JACKPOT_DELAY_TIME = 6.7f;
        /// <summary>
        /// Seconds before the jackpot bar is redrawn with reset after a jackpot win. It is also the
        /// base delay before the ad wheel hands over to the diamond wheel.
        /// </summary>
        public const float JACKPOT_PRIZE_SWITCH_DELAY = 2.5f;

        /// <summary>
        /// Closing is set on hide and blocks SetDevilText. Spinning and WatchingAd block closing
        /// and wheel switching.
        /// </summary>
        enum State
        {
            Idle,
            Unavailable,
            WatchingAd,
            Spinning,
            Timer,
            Closing
        }

        [Inject] public IVideoAdsService videoAdsService { get; set; }
        [Inject] public ISettings settingsConfig { get; set; }
        [Inject] public SlowUpdateSignal slowUpdate { get; set; }
        [Inject] public HandleVideoAdsRewardSignal handleVideoAdsReward { get; set; }
        [Inject] public HandleDiamondSpinRewardSignal handleDiamondSpinReward { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public GetAdSpinStatusSignal getAdSpinStatus { get; set; }
        [Inject] public TrackAdImpressionSignal trackAdImpression { get; set; }
        [Inject] public ILoadingScreenService loadingScreen { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }
        [Inject] public IAchievementsService achievementsService { get; set; }
        [Inject] public DelayedExecutionSignal delayedExecution { get; set; }
        [Inject] public SaveUserSignal saveUser { get; set; }
        [Inject] public IEvents events { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

        private State _state = State.Idle;
        /// <summary>
        /// Index into _prizes of the prize chosen in OnAdFinished. OnSpinEnd, GetPrizeLocalization
        /// and OnApplyReward read it later, so _prizes must stay the same list between those calls.
        /// </summary>
        private int _prize;
        /// <summary>
        /// Set when the diamond wheel lands on a free spin. The next OnSpinButtonPressed then skips
        /// the currency check and charge, and clears the flag.
        /// </summary>
        private bool _freeSpin;

        private bool _diamondWheelActive;

        /// <summary>
        /// DateTime.MinValue means "not recorded". Track reports an ad duration only when both
        /// timestamps are set.
        /// </summary>
        private DateTime _adStarted = DateTime.MinValue;
        private DateTime _adFinished = DateTime.MinValue;

        private List<Prize> _prizes;

        /// <summary>
        /// Stays true until a spin first picks its prize. The diamond wheel's devil text uses it to
        /// choose between new-session lines and after-spin lines.
        /// </summary>
        private bool _newSession;

        /// <summary>
        /// RefreshView fills this for the ad wheel only. Until then it stays null, which
        /// SetDevilText checks for.
        /// </summary>
        private ReturnValue<GetAdSpinStatus.Status> adSpinStatusReturnValue;

        /// <summary>
        /// Double-reward event flag, read again on every WireUp.
        /// </summary>
        private bool _eventActive;

        public override void OnRegister()
        {
            base.OnRegister();

            // Jackpot prizes for both wheels are recalculated from the user's highest level before
            // any view data is built.
            settingsConfig.adSpin.UpdateJackpotPrizesBasedOnLevel(user.highestWorldLevel);
            settingsConfig.diamondWheel.UpdateJackpotPrizesBasedOnLevel(user.highestWorldLevel);

            // If the diamond wheel should be shown, the view swaps wheels, so the handlers are
            // moved to the new wheel and it is refilled. Otherwise a diamond wheel that is still
            // active is switched back to the ad wheel.
            if (ShouldShowDiamondWheel())
            {
                view.ShowDiamondWheel();

                TearDown();
                WireUp();
                RefreshView();
            }
            else if (_diamondWheelActive)
            {
                SwitchWheel();
            }

            // Marks a fresh opening for the diamond wheel's devil text. OnAdFinished clears it
            // after the first spin.
            _newSession = true;
        }

        /// <summary>
        /// Binds the handlers to whichever wheel the view holds right now. Callers run TearDown
        /// first, because binding with += twice to the same wheel would fire every handler twice.
        /// </summary>
        protected override void WireUp()
        {
            //If the created type of view is DiamondWheelView we need to handle matters accordingly
            if (view.currentWheel.GetType() == typeof(DiamondWheelView))
                _diamondWheelActive = true;
            else
            {
                // Only the ad wheel needs SlowUpdate polling, for the ad outcome and the cooldown
                // countdown.
                _diamondWheelActive = false;
                //if there is no video ad to watch, no point on  constantly polling the state
                slowUpdate.AddListener(SlowUpdate);
            }

            view.currentWheel.onSpinButtonPressed += OnSpinButtonPressed;
            view.currentWheel.onSpinEnd += OnSpinEnd;
            view.currentWheel.onApplyReward += OnApplyReward;
            view.currentWheel.onClose += OnClose;
            view.currentWheel.onSwitchWheel += OnSwitchWheel;
            // The doubled ad reward applies only while the current event is of the double-ad-spin
            // type.
            _eventActive = events.currentEventType == EventTypeId.DoubleAdSpinReward;
        }

        /// <summary>
        /// Unbinds the current wheel before a swap. The slow-update listener is removed whatever
        /// the wheel type, so leaving the ad wheel stops the polling.
        /// </summary>
        protected override void TearDown()
        {
            view.currentWheel.onSpinButtonPressed -= OnSpinButtonPressed;
            view.currentWheel.onSpinEnd -= OnSpinEnd;
            view.currentWheel.onApplyReward -= OnApplyReward;
            view.currentWheel.onClose -= OnClose;
            view.currentWheel.onSwitchWheel -= OnSwitchWheel;
            //if there is no video ad to watch, no point on  constantly polling the state
            slowUpdate.RemoveListener(SlowUpdate);
        }

        protected override void OnShow()
        {
            base.OnShow();

            trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
            {
                {"st1", "Open"}
            });

            // World-map music is faded out here and faded back in by OnClose.
            audioService.FadeOut(MusicStreamId.WorldMap);

            var videoServiceState = videoAdsService.GetState();
            Log.InfoFormat("ADSPIN : VIDEO SERVICE STATE {0}; SECONDS UNTIL NEXT SPIN {1}",
                videoServiceState,
                GetSecondsUntilNextSpin()
            );

            // Ends the loading screen after RESET_WHEEL_DELAY, with an empty completion callback.
            loadingScreen.FinishLoading(delegate { }, RESET_WHEEL_DELAY);
        }

        protected override void OnBackButtonPressed()
        {
            OnClose();
        }

        /// <summary>
        /// Rebuilds the whole wheel for the active type: prize list, jackpot slot, status, texts
        /// and jackpot bar. It is called on register, on a wheel switch, after an ad error and when
        /// the cooldown ends.
        /// </summary>
        public override void RefreshView()
        {
            var jackpotData = new JackpotProgressView.JackpotViewData
            {
                jackpotSpins = NumberOfCurrentSpins(),
                totalNumberJackpotSpins = JackpotNumberOfSpins()
            };

            if (_diamondWheelActive)
            {
                _prizes = settingsConfig.diamondWheel.prizes;

                // A negative index means no jackpot has been chosen yet. A random one is picked
                // and saved, so the same jackpot stays across openings.
                if (user.diamondJackpotRewardIndex < 0)
                {
                    user.diamondJackpotRewardIndex = settingsConfig.diamondWheel.GetRandomJackpotIndex();
                    saveUser.Dispatch(false);
                }

                // The diamond wheel is always shown as available, because it is limited by
                // currency, not by ads.
                var data = new SpinWindowView.ViewData
                {
                    prizes = _prizes,
                    status = GetAdSpinStatus.Status.AdsAvailable,
                    jackPotRewardIndex = user.diamondJackpotRewardIndex
                };
                jackpotData.jackPotPrizeIndex = user.diamondJackpotRewardIndex;
                
                data.jackpotData = jackpotData;

                view.currentWheel.Setup(data, _eventActive, ShouldDiamondWheelBeEnabled());
                view.currentWheel.titleText = localizationService.GetText("ui_cashspin_title");
                view.currentWheel.titleAdditionText = localizationService.GetText("ui_cashspin_title_addition");
                view.currentWheel.buttonText =
                    localizationService.GetText("ui_adspin_spin", settingsConfig.diamondWheel.spinPrice);
                view.currentWheel.spinPrice = settingsConfig.diamondWheel.spinPrice;
                view.currentWheel.unlimitedLivesMinutesText = localizationService.GetText("ui_cashspin_mins");

                // Devil text is set after a delay, once the wheel has finished resetting.
                delayedExecution.Dispatch(RESET_WHEEL_DELAY, SetDevilText);

                // This flag is set when a spin could not be paid for. When the window reopens, the
                // wheel spins by itself after 1.5 s if the balance now covers the price. The flag
                // is cleared either way, so this happens only once.
                if(user.boughtCurrencySuccessful)
                {
                    if(user.currency >= settingsConfig.diamondWheel.spinPrice)
                    {
                        delayedExecution.Dispatch(1.5f, OnSpinButtonPressed);
                    }
                    user.boughtCurrencySuccessful = false;
                }
            }
            else
            {
                // The ad wheel's prize list depends on the user, so it is fetched again on every
                // refresh.
                _prizes = settingsConfig.adSpin.GetPrizeList(user);
                
                if (user.adSpinJackpotRewardIndex < 0)
                {
                    user.adSpinJackpotRewardIndex = settingsConfig.adSpin.GetRandomJackpotIndex();
                    saveUser.Dispatch(false);
                }

                // The signal writes the current ad-spin status into this new holder. Both the view
                // data and SetDevilText read it.
                adSpinStatusReturnValue = new ReturnValue<GetAdSpinStatus.Status>();
                getAdSpinStatus.Dispatch(adSpinStatusReturnValue);

                //state == available could be when app starts, no current animations happening, check timer state as well
                if (IsTimerActive())
                {
                    //if the user is responsible this should be already set, but a game crash could break this, so we need to double check here
                    _state = State.Timer;
                }
                else
                {
                    _state = State.Idle;
                }

                var data = new SpinWindowView.ViewData
                {
                    prizes = _prizes,
                    status = adSpinStatusReturnValue.value,
                    jackPotRewardIndex = user.adSpinJackpotRewardIndex
                };
                jackpotData.jackPotPrizeIndex = user.adSpinJackpotRewardIndex;
                data.jackpotData = jackpotData;

                view.currentWheel.Setup(data, _eventActive, ShouldDiamondWheelBeEnabled());
                view.currentWheel.titleText = localizationService.GetText("ui_adspin_title");
                view.currentWheel.buttonText = localizationService.GetText("ui_adspin_spin");
                view.currentWheel.unlimitedLivesMinutesText = localizationService.GetText("ui_adspin_mins");

                delayedExecution.Dispatch(RESET_WHEEL_DELAY, SetDevilText);
            }

            // The bar is redrawn for whichever wheel is now active.
            RefreshJackpotBar();
        }

        protected override void OnHide()
        {
            _state = State.Closing;
            
            base.OnHide();
        }

        /// <summary>
        /// Builds the jackpot progress data for the active wheel and pushes it to the view. Passing
        /// a prize marks a jackpot win: the stored jackpot index is re-rolled and saved, and a
        /// second call after JACKPOT_PRIZE_SWITCH_DELAY redraws the bar with reset set. A
        /// numberOfSpins of zero or more replaces the user's counter in the data.
        /// </summary>
        private void RefreshJackpotBar(bool doAnimation = false, Settings.AdSpin.Prize prize = null, bool reset = false,
            int numberOfSpins = -1)
        {
            var jackpotData = new JackpotProgressView.JackpotViewData
            {
                jackpotSpins = NumberOfCurrentSpins(),
                totalNumberJackpotSpins = JackpotNumberOfSpins(),
                animate = doAnimation,
                jackpotPrize = prize,
                reset = reset
            };

            if (numberOfSpins >= 0)
                jackpotData.jackpotSpins = numberOfSpins;

            //Set the jackpot prizes relative to what wheel is being used
            if (_diamondWheelActive)
            {
                jackpotData.jackPotPrizeIndex = user.diamondJackpotRewardIndex;
                // The diamond jackpot quantity goes through integer division by 3600 before
                // formatting, so 7200 shows as 2 and 5400 shows as 1.
                jackpotData.jackpotQuantity = localizationService.GetText("ui_cashspin_jackpotprize_h",
                    (settingsConfig.diamondWheel.GetJackpotPrizeFromIndex(user.diamondJackpotRewardIndex).quantity /
                     3600));

                // The index and quantity above were read before this re-roll, so the bar still
                // shows the prize that was won while the new index is saved.
                if (jackpotData.jackpotPrize != null)
                {
                    //randomly generate a new jackpot to update the slot
                    user.diamondJackpotRewardIndex = settingsConfig.diamondWheel.GetRandomJackpotIndex();
                    saveUser.Dispatch(true);
                }
            }
            else
            {
                jackpotData.jackPotPrizeIndex = user.adSpinJackpotRewardIndex;
                // The ad wheel's jackpot quantity is shown as the raw number followed by the
                // localized minutes text.
                jackpotData.jackpotQuantity =
                    $"{settingsConfig.adSpin.GetJackpotPrizeFromIndex(user.adSpinJackpotRewardIndex).quantity} {localizationService.GetText("ui_cashspin_mins")}";

                if (jackpotData.jackpotPrize != null)
                {
                    //randomly generate a new jackpot to update the slot
                    user.adSpinJackpotRewardIndex = settingsConfig.adSpin.GetRandomJackpotIndex();
                    saveUser.Dispatch(true);
                }
            }

            if (jackpotData.jackpotPrize != null)
            {
                delayedExecution.Dispatch(JACKPOT_PRIZE_SWITCH_DELAY, () => { RefreshJackpotBar(false, null, true); });
            }

            view.currentWheel.RefreshJackpotBar(jackpotData);
        }

        /// <summary>
        /// Any one of five conditions is enough to show the diamond wheel: spending above the
        /// threshold, a date before the configured end date, no internet, a running ad cooldown, or
        /// a purchase that was just made. The result is then ANDed with
        /// ShouldDiamondWheelBeEnabled, so a locked or disabled diamond wheel is never chosen here.
        /// </summary>
        private bool ShouldShowDiamondWheel()
        {
            var showDiamondWheel = false;

            var currentDateTime = Time.UtcNow();
            if (trackingService.amountDollarsSpent > settingsConfig.diamondWheel.defaultUserSpendPrice)
                showDiamondWheel = true;

            if (currentDateTime < settingsConfig.diamondWheel.diamondViewDefaultEndDate)
                showDiamondWheel = true;

            if (Application.internetReachability == NetworkReachability.NotReachable)
                showDiamondWheel = true;

            if (IsTimerActive())
                showDiamondWheel = true;
            
            if (user.boughtCurrencySuccessful)
                showDiamondWheel = true;

            showDiamondWheel &= ShouldDiamondWheelBeEnabled();

            return showDiamondWheel;
        }

        /// <summary>
        /// Both the level unlock and the settings switch are required. The configured global level
        /// is converted by LevelDataProvider before it is compared with highestWorldLevel.
        /// </summary>
        private bool ShouldDiamondWheelBeEnabled()
        {
            var enabled = true;

            enabled &= user.highestWorldLevel >=
                       LevelDataProvider.CalculateWorldLevelPair(settingsConfig.diamondWheel.unlockedAtGlobalLevel);
            enabled &= settingsConfig.diamondWheel.diamondWheelEnabled;
            
            return enabled;
        }

        /// <summary>
        /// Chooses the mascot line for the current situation and writes it to the wheel. It runs
        /// after delays, so it checks _state first.
        /// </summary>
        private void SetDevilText()
        {
            if (_state == State.Closing)
            {
                //Prevents replacing the devil  text when whe the wheel is closing after the spin and a status update rewrites the devil text
                return;
            }

            var devilText = string.Empty;

            if (_diamondWheelActive)
            {
                if (!user.hasUsedCashSpin)
                {
                    devilText = localizationService.GetText("ui_cashspin_firstspin");
                }
                else
                {
                    if (_newSession)
                    {
                        // Random.Range with integer bounds leaves out the upper bound, so this
                        // picks suffix 1 or 2, and the after-spin line below picks 1 to 5.
                        devilText = localizationService.GetText(string.Format("ui_cashspin_newsession_{0}",
                                                             UnityEngine.Random.Range(1, 3))
                        );
                    }
                    else
                    {
                        devilText = localizationService.GetText(
                            string.Format("ui_cashspin_afterspin_{0}", UnityEngine.Random.Range(1, 6)));
                    }
                }
            }
            else
            {
                // For the ad wheel the order of priority is: cooldown text, then the ads-available
                // lines (first ever, new session, same session), then offline, then no ads.
                var timerActive = IsTimerActive();
                
                var videoAvailable = false;
                if (adSpinStatusReturnValue != null)
                {
                    videoAvailable =
                        adSpinStatusReturnValue.value == GetAdSpinStatus.Status.AdsAvailable;
                }

                if (timerActive)
                {
                    devilText = localizationService.GetText("ui_adspin_afterspin_cooldown");
                }
                else if (videoAvailable)
                {
                    if (!user.hasUsedAdSpin)
                    {
                        devilText = localizationService.GetText("ui_adspin_firstspin");
                    }
                    else
                    {
                        // sessionSpinCount goes up in OnAdFinished for each ad spin, so zero means
                        // no ad spin has been counted in it yet.
                        if (uiState.adSpin.sessionSpinCount == 0)
                        {
                            devilText = localizationService.GetText(
                                RandomlyChooseOne("ui_adspin_newsession_1", "ui_adspin_newsession_2"));
                        }
                        else
                        {
                            devilText = localizationService.GetText(
                                RandomlyChooseOne("ui_adspin_samesession_1", "ui_adspin_samesession_2"));
                        }
                    }
                }
                else if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    devilText = localizationService.GetText("ui_adspin_offline");
                }
                else
                {
                    devilText = localizationService.GetText(
                        RandomlyChooseOne("ui_adspin_afterspin_noads_1", "ui_adspin_afterspin_noads_2"));
                }
            }

            view.currentWheel.devilText = devilText;
        }

        /// <summary>
        /// Polls the video ad service on each slow tick. Only WatchingAd and Timer do any work, and
        /// only for the ad wheel.
        /// </summary>
        private void SlowUpdate(float delta)
        {
            var state = videoAdsService.GetState();

            if (_diamondWheelActive)
            {
                //no need to do this check for the diamond wheel
            }
            else
            {
                switch (_state)
                {
                    case State.Idle:
                        break;
                    case State.Unavailable:
                        break;
                    case State.WatchingAd:
                        // A completed or rewarded ad moves to Spinning and starts the prize. An
                        // aborted ad is tracked as a cancel and closes the window. An error marks
                        // the state Unavailable and rebuilds the wheel.
                        if (state == VideoAdsService.State.CompletedOffer
                            || state == VideoAdsService.State.AwardedCurrency
                        )
                        {
                            _state = State.Spinning;
                            _adFinished = Time.UtcNow();
                            OnAdFinished();
                        }
                        else if (state == VideoAdsService.State.AbortedOffer)
                        {
                            // The state must be Idle before OnClose is called, because OnClose
                            // ignores WatchingAd.
                            _state = State.Idle;
                            _adFinished = Time.UtcNow();
                            Track(new TrackingCall.AdData {userEvent = TrackingCall.AdData.UserEventId.Cancel});
                            OnClose();
                        }
                        else if (state == VideoAdsService.State.Error)
                        {
                            _state = State.Unavailable;
                            Log.Info("ADSPIN : AN ERROR OCCURED WITH THE VIDEO SERVICE");
                            RefreshView();
                        }

                        break;
                    case State.Spinning:
                        break;
                    case State.Timer:
                        // Example: 125 seconds left gives 2 minutes and 5 seconds, shown as 2:05.
                        var time = TimeSpan.FromSeconds(GetSecondsUntilNextSpin());
                        view.currentWheel.SetTimerText(time.Minutes + ":" + time.Seconds.ToString("00"));

                        // When the cooldown runs out, the wheel goes back to Idle and is rebuilt
                        // with the latest ad status.
                        if (!IsTimerActive())
                        {
                            _state = State.Idle;
                            RefreshView();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Picks the prize, records tracking and starts the spin animation. SlowUpdate calls it
        /// once an ad has finished, and OnSpinButtonPressed calls it directly for paid or free
        /// diamond spins. The chosen index stays in _prize for the spin-end and reward handlers.
        /// </summary>
        private void OnAdFinished()
        {
            // This reads the previous _prize. Both branches below overwrite it once the new index
            // is chosen.
            var rewardAmount = _prizes[_prize].quantity;

            if (_diamondWheelActive)
            {
                Settings.AdSpin.ItemValue prizeValue;
                // If specialPrizeProbability is an integer N, Range returns 0 to N-1, so a draw
                // below one gives the very high prize with a 1-in-N chance; for example, N = 20
                // gives 5 percent.
                var specialPrizeRandom =
                    UnityEngine.Random.Range(0, settingsConfig.diamondWheel.specialPrizeProbability);
                if (specialPrizeRandom < 1)
                {
                    prizeValue = ItemValue.VeryHigh;
                }
                else
                {
                    //if the user does several 100% probability spins don't repeat the prize
                    if (user.diamondWheelRewardIndex >= settingsConfig.diamondWheel.prizeResults.Count)
                        user.diamondWheelRewardIndex = 0;

                    // Otherwise prize values come from the configured sequence in order, using the
                    // user's saved index, which wraps to 0 past the end. With 4 entries, the fifth
                    // spin uses entry 0 again.
                    prizeValue = settingsConfig.diamondWheel.prizeResults[user.diamondWheelRewardIndex];
                    user.diamondWheelRewardIndex++;
                }

                // The value category is turned into one index of the diamond prize list.
                _prize = settingsConfig.diamondWheel.GetRandomPrizeIndexFromValue(prizeValue);
                rewardAmount = _prizes[_prize].quantity;
                view.currentWheel.devilText = localizationService.GetText(RandomlyChooseOne(
                    "ui_cashspin_whilespinning_1",
                    "ui_cashspin_whilespinning_2"));
            }
            else
            {
                // _prizes is passed by ref, so this call can replace the list that later handlers
                // index into.
                _prize = settingsConfig.adSpin.GetRandomPrizeIndex(ref _prizes);
                rewardAmount = _prizes[_prize].quantity;
                // The doubling only affects the amount logged and tracked here. OnApplyReward
                // dispatches the list quantity.
                if (_eventActive)
                {
                    rewardAmount = rewardAmount * 2;
                }

                Log.InfoFormat("AD SPIN : AWARDING PRIZE {0}, {1}", _prizes[_prize].type, rewardAmount);

                view.currentWheel.devilText = localizationService.GetText(RandomlyChooseOne("ui_adspin_whilespinning_1",
                    "ui_adspin_whilespinning_2"));

                // Both counters go up only for ad spins, although HandleAchievements below runs
                // for both wheels.
                achievementsService.amountAdSpins++;
                uiState.adSpin.sessionSpinCount += 1;
            }

            TrackAdFinished(_prizes[_prize].type, rewardAmount);

            // The view plays the spin and later raises onSpinEnd and onApplyReward.
            view.currentWheel.BeginSpinWheel(_prize);
            audioService.Play(AudioId.AdWheelSpinning);
            
            _newSession = false;

            HandleAchievements();
        }

        /// <summary>
        /// For the ad wheel, sends an End impression with the ad duration, then clears both
        /// timestamps so the next ad is measured from scratch. Both wheels send a Reward event.
        /// </summary>
        private void TrackAdFinished(RewardId rewardId, int rewardAmount)
        {
            if (!_diamondWheelActive)
            {
                Track(new TrackingCall.AdData
                {
                    userEvent = TrackingCall.AdData.UserEventId.End,
                    rewardType = rewardId,
                    rewardAmount = rewardAmount
                });

                _adStarted = DateTime.MinValue;
                _adFinished = DateTime.MinValue;
            }

            trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
            {
                {"st1", "Reward"},
                {"st2", rewardId.ToString()},
                {"ei1", rewardAmount}
            });
        }

        /// <summary>
        /// Runs only when IfAcceptingInput lets the delegate through. Delayed execution also calls
        /// it for free spins and for the auto-spin after a purchase.
        /// </summary>
        private void OnSpinButtonPressed()
        {
            IfAcceptingInput(delegate
            {
                if (_diamondWheelActive)
                {
                    // Diamond spins start only from Idle or Timer, so a press during a spin does
                    // nothing, although the Use event below is still tracked.
                    if (_state == State.Idle || _state == State.Timer)
                    {
                        if (user.currency >= settingsConfig.diamondWheel.spinPrice || _freeSpin)
                        {
                            if (!_freeSpin)
                            {
                                // Currency is taken before the spin and reported as a transaction.
                                // Free spins cost nothing and send no transaction.
                                user.currency -= settingsConfig.diamondWheel.spinPrice;

                                var data = new TrackCurrencyTransaction.TransactionData
                                {
                                    type = "d_wheel",
                                    item = "spin",
                                    amountSpent = settingsConfig.diamondWheel.spinPrice
                                };
                                trackCurrencyTransaction.Dispatch(data);
                            }

                            _state = State.Spinning;
                            _freeSpin = false;
                            OnAdFinished();
                        }
                        else
                        {
                            // With too little currency, the shortfall is stored for the purchase
                            // screen, and a callback reopens this window after the purchase.
                            // boughtCurrencySuccessful is set now so that RefreshView can
                            // auto-spin once the window reopens with enough currency. Example:
                            // price 50 and balance 30 ask for 20.
                            var au = user;
                            var mve = managedViewEvent;
                            uiState.addCurrency.onPurchaseFinished = success => { mve.Dispatch("!AdSpin"); };
                            var currencyBought = settingsConfig.diamondWheel.spinPrice - user.currency;
                            uiState.addCurrency.amountCurrencyRequired = currencyBought;
                            au.boughtCurrencySuccessful = true;

                            managedViewEvent.Dispatch("!OutOfCurrency");
                        }
                    }
                }
                else
                {
                    // The ad wheel does no state check here. SlowUpdate takes over from WatchingAd
                    // and reacts to how the ad ends.
                    _state = State.WatchingAd;
                    videoAdsService.ShowAd();
                    _adStarted = Time.UtcNow();
                    _adFinished = DateTime.MinValue;
                    Track(new TrackingCall.AdData {userEvent = TrackingCall.AdData.UserEventId.Start});
                }

                // The use is tagged as a jackpot when the counter is at least the total minus one,
                // meaning this spin triggers the jackpot. With a total of 10, that is from 9
                // counted spins on.
                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                {
                    {"st1", "Use"},
                    {
                        "st3",
                        NumberOfCurrentSpins() < (JackpotNumberOfSpins() - 1) ? string.Empty : "Jackpot"
                    }
                });
            });
        }

        /// <summary>
        /// Shows the prize line as devil text and plays the prize sounds, with the fly-away sound
        /// 1.1 s later.
        /// </summary>
        private void OnSpinEnd()
        {
            var rewardAmount = _prizes[_prize].quantity;

            // Unlimited lives of 60 or more are shown in hours using integer division, so 120
            // becomes 2 and 90 becomes 1. Smaller values are shown as they are.
            if ((_prizes[_prize].type == RewardId.UnlimitedLives && _prizes[_prize].quantity > 59))
                rewardAmount = rewardAmount / 60;

            view.currentWheel.devilText = localizationService.GetText(GetPrizeLocalization(), rewardAmount);

            audioService.Play(AudioId.AdWheelPrizeAppear);
            delayedExecution.Dispatch(1.1f, () => { audioService.Play(AudioId.AdWheelPrizeFlyAway); });
        }

        /// <summary>
        /// Builds the key from the wheel prefix and the lower-cased reward type. On the diamond
        /// wheel, unlimited lives get _hour at 60 or more and _minutes otherwise. On the ad wheel,
        /// special prizes use the jackpot prefix, and three item types get _singular for a quantity
        /// of one or less and _plural otherwise.
        /// </summary>
        private string GetPrizeLocalization()
        {
            var localizationKey = string.Empty;

            var prize = _prizes[_prize];

            if (_diamondWheelActive)
            {
                var unlimitedLivesTimeKey = string.Empty;
                if (prize.type == RewardId.UnlimitedLives)
                {
                    unlimitedLivesTimeKey = prize.quantity >= 60 ? "_hour" : "_minutes";
                }

                localizationKey = string.Format("ui_cashspin_reward_{0}",
                    prize.type.ToString().ToLower() + unlimitedLivesTimeKey
                );
            }
            else
            {
                localizationKey = string.Format(
                    prize.isSpecial ? "ui_adspin_jackpot_{0}" : "ui_adspin_reward_{0}",
                    prize.type.ToString().ToLower()
                );
                
                if (prize.type == RewardId.FishyMeal ||
                    prize.type == RewardId.Doomlivery ||
                    prize.type == RewardId.Spheroboom
                )
                {
                    localizationKey += prize.quantity <= 1 ? "_singular" : "_plural";
                }
            }

            return localizationKey;
        }

        /// <summary>
        /// Returns the cooldown line while the timer runs, otherwise one of two no-ads lines.
        /// </summary>
        private string GetAfterspinText()
        {
            var afterSpinText = string.Empty;

            if (IsTimerActive())
            {
                afterSpinText = localizationService.GetText("ui_adspin_afterspin_cooldown");
            }
            else
            {
                afterSpinText = localizationService.GetText(RandomlyChooseOne("ui_adspin_afterspin_noads_1",
                    "ui_adspin_afterspin_noads_2"));
            }

            return afterSpinText;
        }

        /// <summary>
        /// Handles the view's apply-reward event. It decides on the jackpot before the counters
        /// change, grants the prize, moves the spin counter on or resets it, schedules the
        /// follow-up reset, and saves the user at the end.
        /// </summary>
        private void OnApplyReward()
        {
            // Example: with a total of 10 and 9 spins counted, this spin is the tenth, so the
            // jackpot is paid and the counter resets to 0.
            var doJackpot = NumberOfCurrentSpins() >= JackpotNumberOfSpins() - 1;
            var jackpotDelay = doJackpot ? JACKPOT_DELAY_TIME : 0f;

            Settings.AdSpin.Prize jackpotReward = null;

            // The bar animates using the counter from before this spin's increment.
            RefreshJackpotBar(true);

            if (_diamondWheelActive)
            {
                var prizeReward = new HandleDiamondSpinReward.Reward
                {
                    name = _prizes[_prize].type,
                    amount = _prizes[_prize].quantity
                };
                // A free spin is not dispatched as a reward. It resets the wheel and presses spin
                // again after the delay, and _freeSpin skips the charge.
                if (prizeReward.name == RewardId.FreeCashSpin)
                {
                    _freeSpin = true;
                    _state = State.Idle;
                    view.currentWheel.wheelObject.EasedReset();
                    delayedExecution.Dispatch(RESET_WHEEL_DELAY + jackpotDelay, OnSpinButtonPressed);
                }
                else
                {
                    handleDiamondSpinReward.Dispatch(prizeReward);
                    delayedExecution.Dispatch(RESET_WHEEL_DELAY + jackpotDelay, ResetSpinButton);
                }

                user.numberOfDiamondSpins++;

                if (doJackpot)
                {
                    jackpotReward = settingsConfig.diamondWheel.GetJackpotPrizeFromIndex(user.diamondJackpotRewardIndex);
                    var jackpotPrize = new HandleDiamondSpinReward.Reward
                    {
                        name = jackpotReward.type,
                        amount = jackpotReward.quantity
                    };

                    // The jackpot reward waits JACKPOT_DELAY_TIME, which is why the reset delays
                    // above add jackpotDelay.
                    delayedExecution.Dispatch(JACKPOT_DELAY_TIME,
                        () => { handleDiamondSpinReward.Dispatch(jackpotPrize); });

                    user.numberOfDiamondSpins = 0;
                }

                user.hasUsedCashSpin = true;
            }
            else
            {
                var prizeReward = new HandleVideoAdsReward.Reward
                {
                    name = _prizes[_prize].type,
                    amount = _prizes[_prize].quantity
                };

                user.hasUsedAdSpin = true;
                // nextAdSpinAt is stored in epoch seconds. A recharge of 600 keeps the cooldown
                // running for ten minutes from now.
                user.nextAdSpinAt = Time.EpochTime() + settingsConfig.adSpin.rechargeTimeSeconds;
                handleVideoAdsReward.Dispatch(prizeReward);

                // ResetTimer puts the wheel into Timer, so SlowUpdate starts the countdown.
                delayedExecution.Dispatch(RESET_WHEEL_DELAY + jackpotDelay, ResetTimer);

                //regardless of spin success or not the button will remain inactive whilst the opposite wheel is loading, only opening the first free cash spin notification after
                if (ShouldDiamondWheelBeEnabled())
                {
                    // The lambda checks the wheel type again when it fires, because the wheel may
                    // have been switched during the delay.
                    delayedExecution.Dispatch(JACKPOT_PRIZE_SWITCH_DELAY + jackpotDelay, () =>
                    {
                        if (!_diamondWheelActive)
                            SwitchWheel();
                    });
                }

                user.numberOfAdSpins++;

                if (doJackpot)
                {
                    jackpotReward = settingsConfig.adSpin.GetJackpotPrizeFromIndex(user.adSpinJackpotRewardIndex);
                    var jackpotPrize = new HandleVideoAdsReward.Reward
                    {
                        name = jackpotReward.type,
                        amount = jackpotReward.quantity
                    };

                    delayedExecution.Dispatch(JACKPOT_DELAY_TIME,
                        () => { handleVideoAdsReward.Dispatch(jackpotPrize); });

                    user.numberOfAdSpins = 0;
                }
            }

            if (doJackpot)
            {
                // The counter is already zero here, so the bar is drawn at the total minus one
                // with the won prize. That call re-rolls the next jackpot and then resets the bar.
                delayedExecution.Dispatch(RESET_WHEEL_DELAY,
                    () => { RefreshJackpotBar(false, jackpotReward, false, JackpotNumberOfSpins() - 1); });

                // Logs the jackpot separately from the regular reward logged in OnAdFinished.
                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                {
                    {"st1", "Reward"},
                    {"st2", jackpotReward.type.ToString()},
                    {"st3", "Jackpot"},
                    {"ei1", 1}
                });
            }

            // Saves the counters, flags and timer changed above.
            saveUser.Dispatch(false);
        }

        /// <summary>
        /// Ad wheel only. Enters Timer so SlowUpdate counts down, disables the wheel, refreshes the
        /// ad service and updates the devil text half a second later.
        /// </summary>
        private void ResetTimer()
        {
            if (!_diamondWheelActive)
            {
                _state = State.Timer;

                view.currentWheel.SetWheelActive(false);
                videoAdsService.Refresh();

                delayedExecution.Dispatch(0.5f, SetDevilText);
            }
        }

        /// <summary>
        /// Diamond wheel only. Turns the spin button back on, eases the wheel back and returns to
        /// Idle so the next press is accepted.
        /// </summary>
        private void ResetSpinButton()
        {
            if (_diamondWheelActive)
            {
                view.currentWheel.wheelSpinButton.enabled = true;
                view.currentWheel.wheelObject.EasedReset();
                _state = State.Idle;

                delayedExecution.Dispatch(0.5f, SetDevilText);
            }
        }

        /// <summary>
        /// Selects the spin counter of the active wheel. OnApplyReward increments it and resets it
        /// on a jackpot.
        /// </summary>
        private int NumberOfCurrentSpins()
        {
            return _diamondWheelActive ? user.numberOfDiamondSpins : user.numberOfAdSpins;
        }

        /// <summary>
        /// Selects the number of spins needed for a jackpot on the active wheel, from settings.
        /// </summary>
        private int JackpotNumberOfSpins()
        {
            return _diamondWheelActive
                ? settingsConfig.diamondWheel.jackpotNumberofSpins
                : settingsConfig.adSpin.jackpotNumberofSpins;
        }

        /// <summary>
        /// Ignored during a spin or an ad, so the reward flow is not cut off. Otherwise it starts
        /// the loading screen, dispatches the close event when loading completes, and fades the map
        /// music back in.
        /// </summary>
        private void OnClose()
        {
            if (_state == State.Spinning || _state == State.WatchingAd)
            {
                return;
            }

            IfAcceptingInput(delegate
            {
                // The event is copied to a local before the loading callback captures it.
                var mve = managedViewEvent;
                loadingScreen.StartLoading(delegate { mve.Dispatch("!Close"); });

                trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                {
                    {"st1", "Close"}
                });

                audioService.FadeIn(MusicStreamId.WorldMap);
            });
        }

        private void OnSwitchWheel()
        {
            SwitchWheel(true);
        }

        /// <summary>
        /// Swaps to the other wheel and moves the handlers over. It does nothing while input is
        /// blocked or a spin or ad is running. With trackWindow set, it logs closing the old wheel
        /// and opening the new one.
        /// </summary>
        private void SwitchWheel(bool trackWindow = false)
        {
            if (IsAcceptingInput())
            {
                if (_state == State.Spinning || _state == State.WatchingAd)
                {
                    return;
                }

                if (trackWindow)
                {
                    trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                    {
                        {"st1", "Close"}
                    });
                }

                if (view != null)
                {
                    // ToggleActiveWheel changes view.currentWheel, so the handlers must be moved
                    // to it and the wheel refilled, in this order.
                    view.ToggleActiveWheel(true);

                    TearDown();
                    WireUp();
                    RefreshView();

                    if (trackWindow)
                    {
                        trackingService.TrackEvent(view.currentWheel.trackingType, new Dictionary<string, object>
                        {
                            {"st1", "Open"}
                        });
                    }
                }
            }
        }

        private bool IsTimerActive()
        {
            return GetSecondsUntilNextSpin() > 0;
        }

        /// <summary>
        /// Returns a negative number once the time has passed. IsTimerActive counts only positive
        /// values as a running cooldown.
        /// </summary>
        private int GetSecondsUntilNextSpin()
        {
            var now = Time.EpochTime();
            var timer = user.nextAdSpinAt - now;

            return timer;
        }

        private string RandomlyChooseOne(string keyA, string keyB)
        {
            // Range(0, 100) returns 0 to 99, so each key has 50 chances in 100.
            var localizationKey = UnityEngine.Random.Range(0, 100) >= 50 ? keyB : keyA;

            return localizationKey;
        }

        /// <summary>
        /// Adds the fixed origin and ad type to every ad impression before it is dispatched.
        /// </summary>
        private void Track(TrackingCall.AdData data)
        {
            data.origin = "Wheel";
            data.adType = TrackingCall.AdData.AdTypeId.Video;

            if (_adStarted != DateTime.MinValue && _adFinished != DateTime.MinValue)
            {
                // The duration is cut to whole seconds by the int cast.
                data.currentAdDurationSeconds = (int) (_adFinished - _adStarted).TotalSeconds;
            }

            trackAdImpression.Dispatch(data);
        }

        /// <summary>
        /// The thresholds are checked cumulatively, so each call requests every achievement already
        /// reached again, not just the newest one.
        /// </summary>
        private void HandleAchievements()
        {
            if (achievementsService.amountAdSpins >= 1)
            {
                achievementsService.Unlock("YOUR_ACHIEVEMENT_ID_ADSPIN_1");
            }

            if (achievementsService.amountAdSpins >= 5)
            {
                achievementsService.Unlock("YOUR_ACHIEVEMENT_ID_ADSPIN_5");
            }

            if (achievementsService.amountAdSpins >= 100)
            {
                achievementsService.Unlock("YOUR_ACHIEVEMENT_ID_ADSPIN_100");
            }
        }
    }
}
