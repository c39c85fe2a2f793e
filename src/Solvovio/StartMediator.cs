/*
 * Drives the level start popup. RefreshView fills it with the level title, stars, character,
 * world, objectives or boss, a score target, the Facebook login button and collectibles progress,
 * and it reruns whenever the Facebook login state changes. Pressing start checks lives first, then
 * a level-start modal, then an unseen level-start comic, dispatching UI events that open those
 * screens or start the game. Closing cancels, clears the pregame boost selection and loads the
 * world map. WireUp and TearDown subscribe and unsubscribe the same handlers in pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.ThreadSafe;
using Alsanor.Utils;
using Utils = Alsanor.Utils.Utils;

namespace Alsanor.Solvovio
{
    public class StartMediator : ManagedMediator<IStartView>
    {
        /// <summary>
        /// UI event names dispatched to start the round or to open the level-start modal.
        /// </summary>
        private const string UI_EVENT_START_GAME = "!Start";
        private const string UI_EVENT_START_MODAL = "!Modal";

        [Inject] public IUser user { get; set; }
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
        [Inject] public LevelToObjectivesSignal levelToObjectives { get; set; }
        [Inject] public IFacebookService facebookService { get; set; }
        [Inject] public IImageCachingService imageCachingService { get; set; }
        [Inject] public IWorldConfig worldConfig { get; set; }
        [Inject] public IAssetService assetService { get; set; }
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
        [Inject] public IPregameBoost pregameBoost { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public IEvents events { get; set; }
        [Inject] public ICollections collections { get; set; }
        [Inject] public ISettings settings { get; set; }        

        protected override void WireUp()
        {
            view.onStart += OnStart;
            view.onCancel += OnClose;

            // Login and logout rerun RefreshView, which updates the login button and the friend
            // score target.
            facebookService.onLogin += RefreshView;
            facebookService.onLogout += RefreshView;
        }

        protected override void TearDown()
        {
            view.onStart -= OnStart;
            view.onCancel -= OnClose;

            facebookService.onLogin -= RefreshView;
            facebookService.onLogout -= RefreshView;
        }

        public override void RefreshView()
        {
            var globalLevel = levelDataProvider.currentGlobalLevelIndex;

            view.titleText = localizationService.GetText("ui_start_title", globalLevel);
            view.buttonText = localizationService.GetText("button_play");
            view.faceBookDescriptionText = localizationService.GetText("ui_start_facebook_login_description");

            var level = levelDataProvider.currentLevel;
            var stars = user.GetStars(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

            view.SetStars(stars);

            var characterName = level.characterId.ToString().ToLower();

            view.SetCharacter(characterName, localizationService.GetText("character_" + characterName), level.characterSkin);
            view.SetWorld(this.levelDataProvider.currentWorldId);

            InitObjectiveList();
            UpdateTargetScore();

            // if there is a level start comic still to be shown, finish loading here
            if (HasLevelStartComic())
            {
                loadingScreenService.FinishLoading();
            }

            audioService.Play(AudioId.PopupAppearing);

            // The login button shows only while the user is logged out.
            view.SetFacebookButtonActive(facebookService.state == FacebookState.LoggedOut);
            view.SetEventSticker(events.currentEventType);

            bool isCollectionLevel = collections.IsCollectionLevel(levelDataProvider.currentWorldLevel);
            // The reset time is the period start plus periodHours, so a period starting at 08:00
            // with 24 hours resets at 08:00 the next day.
            view.SetCollectiblesState(isCollectionLevel, user.collectionsData.periodStart.AddHours(collections.periodHours));

            if(isCollectionLevel)
            {
                SetUpCollectibles();
                view.collectionShowDuration = settings.startScreenCollectionShowDuration;
            }
        }

        private void SetUpCollectibles()
        {
            // Index of the first unlock entry whose required rounds equal the rounds played in
            // this period. Entries needing 1, 3 and 5 rounds with 3 played give index 1.
            int cardUnlockedIndex = collections.cardsUnlockInfo.IndexOf(collections.cardsUnlockInfo.Find(o => o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod));

            view.InitCollectibles(new CollectiblesProgressView.ViewData
            {
                cardsUnlockInfo = collections.cardsUnlockInfo,
                roundsPlayed = user.collectionsData.roundsPlayedInPeriod,
                numCardsToClaim = user.collectionsData.cardsToClaim.Count,
                cardUnlockedIndex = cardUnlockedIndex,
                resetTime = user.collectionsData.periodStart.AddHours(collections.periodHours), 
                resetText = localizationService.GetText("ui_collections_reset"),
                doubleCardsEventActive = events.currentEventType == EventTypeId.DoubleCards

            }, audioService);
        }

        /// <summary>
        /// Chooses one target in priority order: the friend with the lowest score above the user's,
        /// then the next star threshold, then the user's own high score, otherwise no target.
        /// </summary>
        private void UpdateTargetScore()
        {
            var worldIndex = levelDataProvider.currentWorldIndex;
            var levelIndex = levelDataProvider.currentLevelIndex;

            var usersWithScoreForLevel = this.facebookService.GetUsersWithScoresForLevel(worldIndex, levelIndex);
            FacebookUser usersWithHigherScore = null;

            string thousandsSeparator = localizationService.GetText("thousands_separator");
            Int32 scoreToBeat = Int32.MaxValue;

            var level = this.levelDataProvider.currentLevel;

            if (usersWithScoreForLevel.Count > 0)
            {
                int userScore = user.GetScore(worldIndex, levelIndex);

                for(int i = 0; i < usersWithScoreForLevel.Count; i++)
                {
                    var item = usersWithScoreForLevel[i];
                    var itemScore = item.GetScore(worldIndex, levelIndex);

                    // Keeps the smallest score that still beats the user. With the user at 1200
                    // and friends at 900, 1500 and 3000, it picks 1500. scoreToBeat starts at
                    // Int32.MaxValue so that the first higher score is accepted.
                    if (itemScore > userScore && itemScore < scoreToBeat)
                    {
                        usersWithHigherScore = item;
                        scoreToBeat = itemScore;
                    }
                }
            }

            if (usersWithHigherScore != null)
            {      
                var userSprite = this.imageCachingService.GetImage(usersWithHigherScore.imageId);
                string title = Alsanor.Utils.NumberHelpers.FormatWithThousandsSeparator(scoreToBeat, thousandsSeparator);
                string score = localizationService.GetText("ui_friend_score_target", title, usersWithHigherScore.name);

                view.SetFriendTargetScore(userSprite, score);
            }
            else
            {
                // The earned star count doubles as the index of the next threshold. With
                // thresholds 1000, 2000 and 3000 and one star, the target is 2000. Three stars
                // give index 3, which is out of range, so the high score branch runs.
                int nextTargetStar = this.user.GetStars(worldIndex, levelIndex);

                if (nextTargetStar >= 0 && nextTargetStar < level.starThresholds.Count)
                {
                    int nextStarScore = level.starThresholds[nextTargetStar];

                    string title = localizationService.GetText("ui_star_target") + ": " + 
                        Alsanor.Utils.NumberHelpers.FormatWithThousandsSeparator(nextStarScore, thousandsSeparator)
                    ;

                    view.SetStarTarget(nextTargetStar, title);
                }
                else
                {
                    var hscore = this.user.GetScore(worldIndex, levelIndex);

                    if (hscore > 0)
                    {
                        var score = localizationService.GetText("ui_score_target",
                            Alsanor.Utils.NumberHelpers.FormatWithThousandsSeparator(this.user.GetScore(worldIndex, levelIndex), thousandsSeparator)
                        );

                        view.SetFriendTargetScore(null, score);
                    }
                    else
                    {
                        view.SetNoTarget();
                    }
                }
            }
        }

        private void InitObjectiveList()
        {
            var level = this.levelDataProvider.currentLevel;

            // Boss levels show the boss character in place of an objective list.
            if (level.hasBoss)
            {
                var characterName = levelDataProvider.currentLevel.bossBattle.bossCharacter.ToString().ToLower();

                view.SetBossCharacter(characterName, localizationService.GetText("character_" + characterName ));
            }
            else
            {
                var operations = new List<ObjectiveProgress>();
                var returnValue = new ReturnValue<string>();

                // The list and return value are read right after Dispatch, so the signal's
                // handlers must fill them during the call.
                this.levelToObjectives.Dispatch(this.levelDataProvider.currentLevel, operations, returnValue);

                view.SetObjectives(operations, returnValue.value);
            }
        }

        protected override void OnBackButtonPressed()
        {
            // The back button takes the same path as the close button.
            IfAcceptingInput( () => { OnClose(); } );
        }

        private void OnStart()
        {
			// Presses are ignored while the mediator is not accepting input.
			if (!IsAcceptingInput())
			{
				return;
			}

            audioService.Play(AudioId.NeutralButton);
            audioService.Crossfade(MusicStreamId.WorldMap, MusicStreamId.Game);

            bool skipAbovePopups = false;
            var levelNumber = levelDataProvider.currentLevelIndex;
            var worldIndex = levelDataProvider.currentWorldIndex;
            var world = worldConfig.worlds[levelDataProvider.currentWorldIndex];
            var modal = world.GetModal(levelNumber, Modal.DisplayTime.LevelStart);
            var comic = world.GetComic(levelNumber, Comic.DisplayTime.LevelStart);
       
            // With no lives and no unlimited lives, the add-lives screen opens first, and its
            // callback starts the game afterwards.
            if(user.lives < 1 && !user.IsUnlimitedLivesActive() && skipAbovePopups == false)
            {                
                uiState.addLives.callback = () => managedViewEvent.Dispatch( UI_EVENT_START_GAME );
                uiState.addLives.referrer = UIState.AddLives.Referrer.StartOfRound;
                // Unlike the other events here, this event name is prefixed with the screen id.
                managedViewEvent.Dispatch( this._screenId + "!AddLives" );
            }
            else
            {
                // A level-start modal is dispatched in place of the direct start event.
                if(modal != null && skipAbovePopups == false)
                {
                    uiState.modal.modalData = modal;
                    uiState.modal.worldId = levelDataProvider.currentWorldId;
                    uiState.modal.callback = null;
                    managedViewEvent.Dispatch( UI_EVENT_START_MODAL );
                }
                else
                {
                    managedViewEvent.Dispatch (UI_EVENT_START_GAME);
                }

                // Checked after the start or modal event has been dispatched. The comic shows only
                // when story is enabled and its world marker is unset, and its callback dispatches
                // the start event.
                if (comic != null && skipAbovePopups == false && user.hasStoryEnabled && !user.progressMarkers.IsSet(worldIndex, comic))
                {
                    if(comic.ComicAssetsAvailable(assetService))
                    {
                        uiState.comic.Reset();
                        uiState.comic.comicData = comic;
                        uiState.comic.callback = () => managedViewEvent.Dispatch( UI_EVENT_START_GAME );
                        uiState.comic.source = UIState.Comic.Source.Game;
                        managedViewEvent.Dispatch("!DisplayComic");                        
                    }
                    else 
                    {
                        // When the comic's assets are unavailable, only a warning is logged and no
                        // comic event is dispatched.
                        Log.Warning("CDN : REQUESTED RESOURCE UNAVAILABLE " + comic.resourcePath);
                    }
                }
            }                        
        }

        /// <summary>
        /// Uses the same comic and marker test as OnStart, without the story setting or the asset
        /// check. RefreshView uses it to decide when to finish loading.
        /// </summary>
        private bool HasLevelStartComic()
        {
            int worldIndex = levelDataProvider.currentWorldIndex;
            var world = worldConfig.worlds[worldIndex];
            var comic = world.GetComic(levelDataProvider.currentLevelIndex, Comic.DisplayTime.LevelStart);
            
            return (comic != null && !user.progressMarkers.IsSet(worldIndex, comic));
        }

        private void OnClose()
        {
            IfAcceptingInput(() =>
            {
                audioService.Play(AudioId.NegativeButton);
                managedViewEvent.Dispatch("!Cancel");
                // Clears the boost selection made before this popup. The world map is shown from
                // the loading screen's callback.
                this.pregameBoost.Reset();
                loadingScreenService.StartLoading(() => this.managedViewEvent.Dispatch("!ShowWorldMap"));
            });
        }
    }
}
