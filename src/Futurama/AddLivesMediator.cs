/*
 * Runs the out-of-lives popup. It shows the current lives, the refill price and a countdown to the
 * next life, and offers three ways to get lives: asking friends, buying a refill or watching a
 * video ad. WireUp subscribes to app UI refreshes, a slow update tick that redraws the countdown
 * about every 0.2 seconds, and video ad state changes. Ad state changes decide whether the
 * watch-video section is shown, and ad events are tracked with a duration taken from _adStarted
 * and _adFinished. Closing with no lives left goes through a crosslinking interstitial before the
 * close event.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using Alsanor.Foundation;
using Alsanor.Coroutines; 
using UnityEngine;
using Environment = Alsanor.Environment;

namespace Alsanor.Futurama
{
    public class AddLivesMediator : 
        ManagedMediator<IAddLivesView>
    {
        /// <summary>
        /// Seconds of accumulated tick time between countdown redraws.
        /// </summary>
        private const float UPDATE_INTERVAL = 0.2f;

        private float _timeElapse;

        /// <summary>
        /// DateTime.MinValue marks a time as not yet recorded; Track reports a duration only when
        /// both times are set.
        /// </summary>
        private DateTime _adStarted = DateTime.MinValue;
        private DateTime _adFinished = DateTime.MinValue;

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public IFacebookService facebook { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public BuyLivesSignal buyLives { get; set; }

        [Inject]
        public IMFS mfs { get; set; }

        [Inject]
        public ILives lives { get; set; }

        [Inject]
        public IVideoAdsService videoAdsService { get; set; }

        [Inject]
        public VideoAdsStatusUpdatedSignal videoAdsStatusUpdated { get; set; }

        [Inject]
        public HandleVideoAdsRewardSignal videoAdsCurrencyRewardedSignal { get; set; }

        [Inject]
        public TrackAdImpressionSignal trackAdImpression { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public ShowCrosslinkingInterstitialSignal showCrosslinkingInterstitialSignal { get; set; }

        protected override void WireUp()
        {
            updateAppUI.AddListener(RefreshView);
            slowUpdate.AddListener(OnUpdate);
            videoAdsStatusUpdated.AddListener(OnVideoAdsStatusUpdated);

            view.onClose += OnClose;
            view.onAskFriends += AskFriends;
            view.onBuyLives += OnBuyLives;
            view.onWatchVideo += OnWatchVideo;

            // Draws the view immediately, hides the ad section as if offers were refreshing, and
            // then asks the service to refresh. The state signal updates the section afterwards.
            RefreshView();

            OnVideoAdsStatusUpdated(VideoAdsService.State.RefreshingOffers);
            videoAdsService.Refresh();
        }

        protected override void TearDown()
        {
            updateAppUI.RemoveListener(RefreshView);
            slowUpdate.RemoveListener(OnUpdate);
            videoAdsStatusUpdated.RemoveListener(OnVideoAdsStatusUpdated);

            view.onClose -= OnClose;
            view.onAskFriends -= AskFriends;
            view.onBuyLives -= OnBuyLives;
            view.onWatchVideo -= OnWatchVideo;
        }

        protected override void OnShow()
        {
            trackingService.TrackEvent("out_of_lives", new Dictionary<string, object>
                               {
                                       {"st1", "Open"},
                                       {"st2", UIState.AddLives.ReferrerToTrackingString(uiState.addLives.referrer)}
                               });
            base.OnShow();
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_addlives_title");
            view.askFriendsText = localizationService.GetText("ui_addlives_askfriends_text");
            view.nextLifeInText = localizationService.GetText("ui_addlives_next_life_in_text");
            view.refillLivesText = localizationService.GetText("ui_addlives_refill_lives");
            view.watchVideoText = localizationService.GetText("ui_loading_title");
            view.refillPrice = pricing.livesRefillPrice;
            view.refillLivesAmount = lives.maxLives;
            view.currentLivesAmount = user.lives;

            // True when the player is not logged in, so the button can lead to login, or when at
            // least one friend may be asked.
            var friendIsPlaying = facebook.state != FacebookState.LoggedIn || facebook.mfsService.GetUserList(mfs.type, settings.requestBlockDurationLives, mfs.includeUsersPlayingGame).Count > 0;

            view.SetAskFriendsContainerActive(friendIsPlaying);
            // Buying a refill is offered only when no lives remain.
            view.SetBuyLivesContainerActive(user.lives == 0);

            UpdateRefillLivesTimer();

            audioService.Play(AudioId.PopupAppearing);
        }

        private void OnUpdate(float deltaTime)
        {
            // The countdown is updated only while the view is Active or Background. With
            // 0.1-second ticks, the third tick brings the total to 0.3, passes 0.2, redraws, and
            // resets to zero, dropping the remainder.
            if (_viewState == UIFlow.ViewState.Active ||
                _viewState == UIFlow.ViewState.Background)
            {
                _timeElapse += deltaTime;
                if (_timeElapse > UPDATE_INTERVAL)
                {
                    UpdateRefillLivesTimer();
                    _timeElapse = 0f;
                }
            }
        }

        private void UpdateRefillLivesTimer()
        {
            // Seconds until the next life: 125 displays as "2:05", with the seconds padded to two
            // digits.
            var seconds = user.nextLifeAt - Alsanor.ThreadSafe.Time.EpochTime();
            var timerSpan = TimeSpan.FromSeconds(seconds);

            if (user.lives < lives.maxLives && timerSpan.TotalSeconds > 0)
            {
                view.nextLifeVisibility = true;
                view.nextLifeTimeText = timerSpan.Minutes + ":" + (timerSpan.Seconds >= 10 ? string.Empty : "0") + timerSpan.Seconds;
            }
            else
            {
                view.nextLifeVisibility = false;
                view.livesFullText = localizationService.GetText("ui_addlives_lives_full");
            }
        }

        private void OnBuyLives(int index)
        {
            IfAcceptingInput(() =>
                             {
                                 // The purchase callback captures these locals instead of reading
                                 // the properties when it runs.
                                 var audioService_ = audioService;
                                 var uiState_ = uiState;
                                 buyLives.Dispatch
                                         (
                                             () =>
                                             {
                                                 audioService_.Play(AudioId.SpendCurrency);
                                                 if(uiState_.addLives.callback != null)
                                                 {
                                                     uiState_.addLives.callback();
                                                 }
                                             }
                                         );
                             });
        }

        private void OnClose()
        {
            IfAcceptingInput(() =>
                             {
                                 audioService.Play(AudioId.NegativeButton);
                                 audioService.Play(AudioId.PopupDisappearing);
                                 trackingService.TrackEvent("out_of_lives", new Dictionary<string, object>
                                                         {
                                                                 {"st1", "Close"}
                                                         });
                                 CloseAndShowCrosslinkingIfOutOfLives();
                             });
        }

        private void CloseAndShowCrosslinkingIfOutOfLives()
        {
            Action onCloseAction = () => managedViewEvent.Dispatch(_screenId + "!Close");
            // With no lives left, the crosslinking signal receives the close action and runs it
            // later; otherwise the popup closes at once.
            if (user.lives == 0)
            {
                showCrosslinkingInterstitialSignal.Dispatch(onCloseAction, false);
                return;
            }

            onCloseAction();
        }

        protected override void OnBackButtonPressed()
        {
            OnClose();
        }

        private void AskFriends()
        {
            // A logged-in player gets the ask-friends screen set up for life requests; anyone else
            // is sent to login first.
            if (facebook.state == FacebookState.LoggedIn)
            {
                mfs.type = "ask_for_lives";
                mfs.includeUsersPlayingGame = true;
                managedViewEvent.Dispatch(_screenId + "!AskFriends");
            }
            else
            {
                facebook.Login();
            }
        }

        private void OnWatchVideo()
        {
            Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.Start });
            // The start time is recorded and the previous finish time cleared, so a duration is
            // only computed once this ad ends.
            _adStarted = Alsanor.ThreadSafe.Time.UtcNow();
            _adFinished = DateTime.MinValue;

            var videoAdsCurrencyRewardedSignal_ = videoAdsCurrencyRewardedSignal;
            var trackAdImpression_ = trackAdImpression;
            var audioService_ = audioService;

            audioService.FadeOut(MusicStreamId.WorldMap);
            // The reward callback grants lives, restores the music faded out above and tracks the
            // end of the ad.
            videoAdsService.ShowAd((rewardId, rewardAmount) =>
                                   {
                                       videoAdsCurrencyRewardedSignal_.Dispatch(new HandleVideoAdsReward.Reward
                                                                                    {
                                                                                            name = RewardId.Lives,
                                                                                            amount = rewardAmount
                                                                                    });
                                       audioService_.FadeIn(MusicStreamId.WorldMap);
                                       trackAdImpression_.Dispatch(new TrackingCall.AdData
                                                                   {
                                                                           userEvent = TrackingCall.AdData.UserEventId.End,
                                                                           rewardType = RewardId.Lives,
                                                                           rewardAmount = rewardAmount,
                                                                           origin = "Lives",
                                                                           adType = TrackingCall.AdData.AdTypeId.Video
                                                                   });
                                   });
        }

        private void OnVideoAdsStatusUpdated(VideoAdsService.State state)
        {
            // The watch-video section is shown only while lives are below the maximum.
            var loaded = user.lives < lives.maxLives;
            switch (state)
            {
                case VideoAdsService.State.RefreshingOffers:
                case VideoAdsService.State.CompletedOffer:
                    // Also stamped by the forced call in WireUp, so a finish time can exist before
                    // any ad starts; Track still requires a start time too.
                    _adFinished = Alsanor.ThreadSafe.Time.UtcNow();
                    view.SetWatchVideoContainerActive(false);
                    break;
                case VideoAdsService.State.OffersAvailable:
                    UpdatedAdsViewState(loaded, true, localizationService.GetText("ui_addlives_watch_video"));
                    break;
                case VideoAdsService.State.AwardedCurrency:
                    // Requests new offers after a reward.
                    videoAdsService.Refresh();
                    break;
                case VideoAdsService.State.AbortedOffer:
                    // Records the end time so the cancel event carries a duration. It then
                    // disables the button with the loading text and requests new offers.
                    _adFinished = Alsanor.ThreadSafe.Time.UtcNow();
                    UpdatedAdsViewState(loaded, false, localizationService.GetText("ui_loading_title"));
                    Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.Cancel });
                    videoAdsService.Refresh();
                    break;
                case VideoAdsService.State.OffersUnavailable:
                    Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.NoInventory });
                    view.SetWatchVideoContainerActive(false);
                    break;
                case VideoAdsService.State.Error:
                    Track(new TrackingCall.AdData { userEvent = TrackingCall.AdData.UserEventId.Error });
                    view.SetWatchVideoContainerActive(false);
                    break;
                case VideoAdsService.State.Idle:
                case VideoAdsService.State.EngagingOffer:
                case VideoAdsService.State.DeviceBlacklisted:
                    view.SetWatchVideoContainerActive(false);
                    break;
            }
        }

        private void UpdatedAdsViewState(bool containerActive, bool buttonEnabled, string infoText = null)
        {
            view.SetWatchVideoContainerActive(containerActive);
            view.SetWatchVideoButtonInteractable(buttonEnabled);
            view.watchVideoText = infoText;
        }

        private void Track(TrackingCall.AdData data)
        {
            data.origin = "Lives";
            data.adType = TrackingCall.AdData.AdTypeId.Video;
            if (_adStarted != DateTime.MinValue && _adFinished != DateTime.MinValue)
            {
                // Whole seconds, truncated: 31.8 seconds is reported as 31.
                data.currentAdDurationSeconds = (int)(_adFinished - _adStarted).TotalSeconds;
            }
            trackAdImpression.Dispatch(data);
        }
    }
}
