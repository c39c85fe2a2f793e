/*
 * Runs a comic screen from start to end. Init asks the view to load part 0 of the comic held in
 * uiState. OnComicLoaded then stores the part's duration and step count and sends start tracking.
 * Each tap or swipe reaches OnNextStep, which logs funnel steps, notes steps that were cut short,
 * and may show the disable-story popup instead of advancing. Finished parts are followed by the
 * next one behind the loading screen until all parts have played; then the progress marker is
 * saved, end tracking is sent and the comic's callback runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class ComicMediator : ManagedMediator<IComicView>
    {
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
        [Inject] public TrackFunnelSignal trackFunnel { get; set; }
        [Inject] public SaveUserSignal saveUser { get; set; }
        [Inject] public IUser user { get; set; }
        [Inject] public ISettings settings { get; set; }
        [Inject] public TrackComicSignal trackComic { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public QuitComicSignal quitComic { get; set; }
        [Inject] public RestartComicSignal restartComic { get; set; }

        /// <summary>
        /// Both values describe the part currently loaded and are replaced in OnComicLoaded each
        /// time a part loads.
        /// </summary>
        private float _animationDuration = 0f;
        private int _stepCount = 0;

        /// <summary>
        /// Holds Time.time of the latest taps. DetectReader trims it to
        /// settings.readerDetection.tapCount entries and Init clears it.
        /// </summary>
        private List<float> _tapTimeHistory = new List<float>();

        /// <summary>
        /// Created and started when a part's start is tracked. TrackComicFinished stops it, so a
        /// finish needs a prior OnComicLoaded.
        /// </summary>
        private Stopwatch _watchTimer;
        /// <summary>
        /// Step indices the player advanced past before their animation completed, each recorded
        /// once. The same list instance goes into both the start and the end tracking data.
        /// </summary>
        private List<int> _shortenedSteps;
        private int _currentComicPart = 0;

        /// <summary>
        /// Set on the out animation or on the finish; after that, reader detection no longer runs.
        /// </summary>
        private bool _comicFinished = false;
        private bool _showContextMenu = false;

        protected override void WireUp()
        {
            view.onComicLoaded += OnComicLoaded;
            view.onComicFinished += OnComicFinished;
            view.onNextStep += OnNextStep;
            view.onContextMenu += OnContextMenu;
            view.onOutAnimation += OnOutAnimation;

            quitComic.AddListener(OnQuitComic);
            restartComic.AddListener(OnRestartComic);

            // Init runs right after the handlers are attached, so a bundled comic that loads
            // synchronously already finds a listener for onComicLoaded.
            Init();
        }

        protected override void TearDown()
        {
            view.onComicLoaded -= OnComicLoaded;
            view.onComicFinished -= OnComicFinished;
            view.onNextStep -= OnNextStep;
            view.onContextMenu -= OnContextMenu;
            view.onOutAnimation -= OnOutAnimation;

            quitComic.RemoveListener(OnQuitComic);
            restartComic.RemoveListener(OnRestartComic);
        }

        private void Init()
        {
            _comicFinished = false;

            if (Log.Assert(uiState.comic.comicData != null, "COMIC SCREEN CALLED WITHOUT VALID COMIC DATA"))
            {
                string resourcePath = uiState.comic.comicData.GetResourcePaths()[0];

                // This is false only on world 0, level 0, so that comic opens no pause menu.
                _showContextMenu = (levelDataProvider.currentWorldIndex != 0 || levelDataProvider.currentLevelIndex != 0);

                view.StartComic(resourcePath, uiState.comic.comicData.bundled, _showContextMenu);

                _tapTimeHistory.Clear();
            }
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(view.OnBackbuttonPressed);
        }

        protected override void OnHide()
        {
            view.Cleanup();
            base.OnHide();
        }

        private void OnComicLoaded(float animationDuration, int stepCount)
        {
            loadingScreenService.FinishLoading();

            _animationDuration = animationDuration;
            _stepCount = stepCount;
            // A fresh list is made for each part, so this part's start event is sent with it
            // empty.
            _shortenedSteps = new List<int>();

            TrackComicStarted(uiState.comic.comicData, animationDuration, stepCount);
        }

        private void OnOutAnimation()
        {
            _comicFinished = true;
        }

        private void OnComicFinished(bool skipped)
        {
            _comicFinished = true;

            // A skip or quit ends the whole comic; only an unskipped finish moves on. For example,
            // with parts = 3, finishing part 0 or 1 loads the next part, and finishing part 2 ends
            // the comic.
            if (!skipped && ShouldStartNextComicPart())
            {
                _currentComicPart++;

                // The old controller is destroyed and the next part requested inside the loading
                // callback. That part's OnComicLoaded then ends the loading screen, sends another
                // start event and makes a new timer.
                loadingScreenService.StartLoading(() =>
                {
                    view.Cleanup();

                    // Computed here but not stored, so _showContextMenu keeps the value from Init.
                    bool showContextMenu = (levelDataProvider.currentWorldIndex != 0 || levelDataProvider.currentLevelIndex != 0);
                    view.StartComic(uiState.comic.comicData.GetResourcePaths()[_currentComicPart], uiState.comic.comicData.bundled, showContextMenu);
                });
            }
            else
            {
                // With cleanup set, the comic is destroyed behind the loading screen before
                // FinishComic runs; otherwise it stays on screen while the callback runs.
                if (uiState.comic.cleanup)
                {
                    loadingScreenService.StartLoading(() =>
                    {
                        view.Cleanup();
                        FinishComic(skipped);
                    });
                }
                else
                {
                    FinishComic(skipped);
                }
            }
        }

        private bool ShouldStartNextComicPart()
        {
            return (_currentComicPart + 1) < uiState.comic.comicData.parts;
        }

        private void FinishComic(bool skipped)
        {
            // The marker and the save request come before tracking and the callback, so they are
            // handled before control leaves the comic.
            UpdateProgressMarkerAndUserData();

            TrackComicFinished(uiState.comic.comicData, skipped);

            uiState.comic.callback();
        }

        private void UpdateProgressMarkerAndUserData()
        {
            // The marker for this world and comic is added at most once, but the save is
            // dispatched every time.
            if (!user.progressMarkers.IsSet(levelDataProvider.currentWorldIndex, uiState.comic.comicData))
            {
                user.progressMarkers.Add(levelDataProvider.currentWorldIndex, uiState.comic.comicData);
            }
            saveUser.Dispatch(false);
        }

        private void OnNextStep(float previousProgress, int stepIndex)
        {
            if (IsAcceptingInput())
            {
                // Funnel tracking accepts step indices up to _stepCount; a larger index is only
                // logged.
                if (stepIndex <= _stepCount)
                {
                    TrackFunnelStep(uiState.comic.comicData, stepIndex);
                }
                else
                {
                    Log.WarningFormat("COMIC: INVALID STEP INDEX {0} FOR STEP COUNT {1} - SKIPPED TRACKING", stepIndex, _stepCount);
                }

                // A previous progress below 1 means this tap cut the running step short.
                if (previousProgress < 1f && !_shortenedSteps.Contains(stepIndex))
                {
                    _shortenedSteps.Add(stepIndex);
                }

                bool shouldGoBack = false;

                if (!_comicFinished)
                {
                    if (!user.progressMarkers.IsSet("DisStoryPop") && // Check for the right progress marker
                        uiState.comic.source == UIState.Comic.Source.Game && // Can't set it when launched from the shop menu
                        levelDataProvider.currentGlobalLevelIndex >= settings.readerDetection.minLevel)
                    {
                        shouldGoBack = DetectReader();
                    }
                }

                // When detection fires, the view stays on the current step and the disable-story
                // popup is shown instead.
                if (!shouldGoBack)
                {
                    view.StartNextStep();
                }
            }
        }

        private bool DetectReader()
        {
            bool shouldGoBack = false;

            _tapTimeHistory.Add(Time.time); // Store time of this interaction

            if (_tapTimeHistory.Count > settings.readerDetection.tapCount)
            {
                // Drops the oldest entries so at most tapCount times remain; for example, with
                // tapCount 4, a fifth tap removes the first one.
                _tapTimeHistory.RemoveRange(0, _tapTimeHistory.Count - settings.readerDetection.tapCount);
            }

            if (_tapTimeHistory.Count == settings.readerDetection.tapCount)
            {
                // This is the average gap between the kept taps. Times 10.0, 10.3, 10.6 and 10.9
                // with tapCount 4 give (10.9 - 10.0) / 3 = 0.3 seconds, which fires when
                // tapDelayThreshold is 0.3 or more.
                float delay = (_tapTimeHistory[_tapTimeHistory.Count - 1] - _tapTimeHistory[0]) / (_tapTimeHistory.Count - 1);
                if (delay <= settings.readerDetection.tapDelayThreshold)
                {
                    // The history is not cleared here, so each further fast tap can fire the popup
                    // again.
                    managedViewEvent.Dispatch("!ShowDisableStory");
                    shouldGoBack = true;
                }
            }

            return shouldGoBack;
        }

        private void TrackComicStarted(Comic comic, float animationDuration, int stepCount)
        {
            int worldIndex = uiState.comic.worldIndex;
            int levelIndex = comic.levelIndex;

            trackComic.Dispatch(new TrackingCall.ComicTackingData
            {
                trackId = TrackingCall.ComicTackingData.ComicTrackId.Start,
                position = new WorldLevelPair { world = worldIndex, level = levelIndex },
                shortenedSteps = _shortenedSteps,
                animationDuration = animationDuration,
                watchDuration = 0,
                stepCount = stepCount,
                source = uiState.comic.source,
            });

            // Funnel ids fall in a band of 100 per level: pre-level comics use level * 100 - 10 to
            // - 5, and post-level comics use level * 100 + 60 to + 65.
            if (comic.displayTime == Comic.DisplayTime.LevelStart)
            {
                TrackFunnel("Pre", "start", (level) => level * 100 - 10); // Level 1: 90, Level 10: 990, Level 20: 1990
            }
            else
            {
                TrackFunnel("Post", "start", (level) => level * 100 + 60); // Level 1: 160, Level 10: 1060, Level 20: 2060
            }

            // Started after the start event is sent. Since each part load makes a new timer, the
            // elapsed time covers only the current part.
            _watchTimer = new Stopwatch();
            _watchTimer.Start();
        }

        private void TrackComicFinished(Comic comic, bool skipped)
        {
            _watchTimer.Stop();
            float elapsedTimeInSecs = (float)_watchTimer.Elapsed.TotalSeconds;

            int worldIndex = uiState.comic.worldIndex;
            int levelIndex = comic.levelIndex;

            trackComic.Dispatch(new TrackingCall.ComicTackingData
            {
                trackId = TrackingCall.ComicTackingData.ComicTrackId.End,
                position = new WorldLevelPair { world = worldIndex, level = levelIndex },
                shortenedSteps = _shortenedSteps,
                animationDuration = _animationDuration,
                watchDuration = elapsedTimeInSecs,
                stepCount = _stepCount,
            });

            if (comic.displayTime == Comic.DisplayTime.LevelStart)
            {
                TrackFunnel("Pre", "end", (level) => level * 100 - 5); // Level 1: 95, Level 10: 995 Level 20: 1995
            }
            else
            {
                TrackFunnel("Post", "end", (level) => level * 100 + 65); // Level 1: 165, Level 10: 1065  Level 20: 2065
            }
        }

        private void TrackFunnelStep(Comic comic, int stepIndex)
        {
            if (stepIndex < 6) // Don't track further comic steps
            {
                if (comic.displayTime == Comic.DisplayTime.LevelStart)
                {
                    // For step 4 on level 3, this gives 300 - 9 + 4 - 2 = 293 and the name
                    // PreComic_3_step_4.
                    TrackFunnel("Pre", "step_" + stepIndex, (level) => level * 100 - 9 + stepIndex - 2); // Level 1: 90, 91, 92, 93 | Level 10: 990, 991, 992, 993
                }
                else
                {
                    TrackFunnel("Post", "step_" + stepIndex, (level) => level * 100 + 61 + stepIndex - 2); // Level 1: 160, 161, 162, 163 | Level 10: 1060, 1061, 1062, 1063
                }
            }
        }

        private void TrackFunnel(string prefix, string postfix, System.Func<int, int> levelToId)
        {
            // NOTE: Don't track buy comics from shop.
            if (uiState.comic.source == UIState.Comic.Source.Game)
            {
                // The global level index feeds both the id and the name: level 12 with "Post" and
                // "end" gives 1265 and PostComic_12_end.
                int level_number = levelDataProvider.currentGlobalLevelIndex;
                int stepId = levelToId(level_number);
                string stepName = prefix + "Comic_" + level_number + "_" + postfix;

                trackFunnel.Dispatch(stepId, stepName);
            }
        }

        private void OnContextMenu()
        {
            // The pause menu opens only when Init allowed it; the request goes out as a screen
            // event.
            if(_showContextMenu)
            {
                managedViewEvent.Dispatch("!ContextMenu");
            }
        }

        private void OnRestartComic()
        {
            // Resets the current part's controller and leaves the part index, the timer and the
            // tracked steps as they are.
            view.RestartComic();
        }

        private void OnQuitComic()
        {
            OnComicFinished(true); //treat as skip so we call the same callback
        }
    }
}
