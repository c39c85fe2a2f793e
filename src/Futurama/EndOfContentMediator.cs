/*
 * Runs the screen shown when no more levels are available. RefreshView looks up the next release
 * and either shows a countdown to it, or turns on retry when the time cannot be validated or the
 * date has already passed. The countdown ending, or a retry after a 4 s delay, calls GoToNewLevel
 * once the release date has passed. That method sets the current world and level and leaves
 * through a loading screen. _active guards the delayed retry callback against running after
 * TearDown.
 */
using System;
using UnityEngine;
using static Alsanor.Solvovio.Settings;

namespace Alsanor.Futurama
{
    using static Alsanor.Solvovio.Settings.ReleaseDates;

    public class EndOfContentMediator : ManagedMediator<IEndOfContentView>
    {
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ITimeService timeService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }
        
        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        private LevelRelease _releaseInfo;
        
        /// <summary>
        /// True only between WireUp and TearDown; the delayed retry callback checks it.
        /// </summary>
        private bool _active;

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onTimerFinished += OnTimerFinished;
            view.onRetry += OnRetry;
            _active = true;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onTimerFinished -= OnTimerFinished;
            view.onRetry -= OnRetry;
            _active = false;
        }

        protected override void OnShow()
        {
            base.OnShow();
            loadingScreenService.FinishLoading();

            RefreshView();
        }

        /// <summary>
        /// The retry button stays Inactive while a countdown is shown. It becomes Active when the
        /// time is not validated or the release time has already been reached.
        /// </summary>
        public override void RefreshView()
        {
            EndOfContentView.RetryButtonState retryButtonState = EndOfContentView.RetryButtonState.Inactive;

            // prepare texts
            view.titleText = localizationService.GetText("ui_end_of_content_title");
            view.lowerCaptionText = string.Empty; // will be set in a moment if needed
            view.retryButtonText = localizationService.GetText("button_retry");
            view.noCountdownCaptionText = localizationService.GetText("ui_end_of_content_offline_caption");

            // find next release
            _releaseInfo = settings.releaseDates.GetNextReleaseInfo();
            if(_releaseInfo != null)
            {
                if(timeService.isTimeValidated && timeService.currentMinTime < _releaseInfo.releaseDate)
                {
                    view.lowerCaptionText = localizationService.GetText("ui_end_of_content_lower_caption");
                    view.countdownCaptionText = localizationService.GetText("ui_end_of_content_countdown_caption");

                    view.daysLabelText = localizationService.GetText("ui_countdown_label_days");
                    view.hoursLabelText = localizationService.GetText("ui_countdown_label_hours");
                    view.minutesLabelText = localizationService.GetText("ui_countdown_label_minutes");
                    view.secondsLabelText = localizationService.GetText("ui_countdown_label_seconds");

                    // update the displayed countdown, but only minute-wise
                    var countdown = (_releaseInfo.releaseDate - timeService.currentMinTime) +
                                    (TimeSpan.FromMinutes(1));
                    view.SetCountdown(countdown);                   
                }
                else
                {
                    retryButtonState = EndOfContentView.RetryButtonState.Active;
                }

                // Level index 0 counts as the first level of a world. The character and background
                // both come from the release level.
                int releaseLevel = _releaseInfo.level.level;
                string releaseWorld = levelDataProvider.worlds[_releaseInfo.level.world];
                bool isFirstLevelOfWorld =  _releaseInfo.level.level == 0;
                ILevel level = levelDataProvider.GetLevelFromConfig(releaseWorld, releaseLevel);
                view.SetCharacter(level.characterId.ToString().ToLower(), isFirstLevelOfWorld );
                view.SetWorldBackground(releaseWorld, isFirstLevelOfWorld);
                view.SetRetryButtonState(retryButtonState);
            }
            else
            {
                Log.Warning("NO RELEASE INFO FOUND!");
            }
        }

        private void OnClose()
        {
            // The loading callback uses this local copy of managedViewEvent rather than reading
            // the field again.
            var managedViewEvent_ = managedViewEvent;
            IfAcceptingInput(()=>
            {
                // user must not be awarded for quick resuming, so we start a fake-loading
                loadingScreenService.StartLoading(() => managedViewEvent_.Dispatch("!Close"));
            });
        }

        private void OnRetry()
        {
            if(!IsAcceptingInput())
                return;

            // we decrease our current viewstate to prevent touching the ui during our delay
            _viewState = UIFlow.ViewState.Background;
            view.SetRetryButtonState(EndOfContentView.RetryButtonState.Retrying);

            // Locals are captured so the callback 4 s later uses the values from the moment of the
            // tap.
            var timeService_ = timeService; 
            var settings_ = settings; 
            var releaseInfo_ = _releaseInfo;
            saveUser.Dispatch(false);
            delayedExecution.Dispatch(4.0f, () =>
            {
                // the mediator could already be removed at this point (in rare cases)
                if(!_active)
                    return;

                // Input and the retry button are always restored. If the time is validated and the
                // date has passed the player moves on. If only the time is validated the view is
                // refreshed. Otherwise nothing else changes.
                _viewState = UIFlow.ViewState.Active;
                view.SetRetryButtonState(EndOfContentView.RetryButtonState.Active);

                bool timevalid = timeService_.isTimeValidated;
                bool releasedatepassed = settings_.releaseDates.HasReleaseDatePassed(releaseInfo_.releaseDate);
                if(timevalid && releasedatepassed)
                {
                    GoToNewLevel();
                }
                else
                {
                    if(timevalid)
                        RefreshView();
                }
            });
        }

        /// <summary>
        /// If the countdown ends before HasReleaseDatePassed agrees, the screen closes through
        /// OnClose instead of advancing.
        /// </summary>
        private void OnTimerFinished()
        {
            if(settings.releaseDates.HasReleaseDatePassed(_releaseInfo.releaseDate))
            {
                GoToNewLevel();
            }
            else
            {
                Log.Warning("COUNTDOWN RUN OUT BEFORE THE ACTUAL RELEASE TIME!");
                OnClose();
            }
        }

        private void GoToNewLevel()
        {
            bool isFirstLevelOfWorld = _releaseInfo.level.level == 0;
            levelDataProvider.SetCurrentWorld(_releaseInfo.level.world);
            levelDataProvider.SetCurrentLevel(_releaseInfo.level.level);
            uiState.worldMap.Reset();
            uiState.worldMap.autostartNextLevel = true;
            // The first level of a world gets the Intro flight; any other level gets the Full
            // flight.
            uiState.worldMap.flightAnimation = isFirstLevelOfWorld
                                                   ? WorldMapView.FlightAnimation.Intro
                                                   : WorldMapView.FlightAnimation.Full;
            // -1 means no level-won animation plays on the map.
            uiState.worldMap.animateLevelWonIndex = -1;

            var managedViewEvent_ = managedViewEvent;
            loadingScreenService.StartLoading(()=>managedViewEvent_.Dispatch("!AdvanceAvatar"));
        }
    }
}
