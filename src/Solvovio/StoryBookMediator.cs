/*
 * Builds and drives the story book screen, which lists unlocked, locked and downloadable comics
 * grouped by world chapter. OnShow resets the download state, asks GetComicState for each comic's
 * state, builds localized entry data and hands it to the view's Init. OnEntryPressed then does one
 * of four things: it ignores the press, clears a recorded download failure, forces a download and
 * checks the result four seconds later, or sets up the shared comic and story book UI state and
 * leaves to display the comic. The download flag and failure ids are shared by these handlers and
 * are cleared again on every OnShow.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;


namespace Alsanor.Solvovio
{
    public class StoryBookMediator : ManagedMediator<IStoryBookView>
    {
        /// <summary>
        /// True while a forced download is waiting for its delayed check. While it is set, entry
        /// presses are ignored until that check or the next OnShow clears it.
        /// </summary>
        private bool _downloadingComic;
        /// <summary>
        /// World and comic ids of the one download still unavailable after its check. A value of -1
        /// in both means no failure is recorded, and a later failure overwrites an earlier one.
        /// </summary>
        private int _downloadFailedWorldId;
        private int _downloadFailedComicId;
        
        [Inject]
        public ILocalizationService localisationService { set; get; }
        
        [Inject]
        public IWorldConfig worldConfig { set; get; }
        
        [Inject]
        public IAssetService assetService { set; get; }
        
        [Inject]
        public ILevelDataProvider levelDataProvider { set; get; }
        
        [Inject]
        public ILoadingScreenService loadingScreen { set; get; }
        
        [Inject]
        public IUIState uiState { set; get; }
        
        [Inject]
        public DelayedExecutionSignal delayedExecution { set; get; }

        [Inject]
        public IUser user { set; get; }

        [Inject]
        public ISettings settings { set; get; }

        [Inject]
        public ITrackingService trackingService { set; get; }
        
        [Inject]
        public IAchievementsService achievementsService { get; set; }

        /// <summary>
        /// Subscribes to view events and sets the localized title once on registration. OnRemove
        /// undoes the subscriptions.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();

            view.onEntryPressed += OnEntryPressed;
            view.onClosePressed += OnClosePressed;
            
            RefreshView();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.onEntryPressed -= OnEntryPressed;
            view.onClosePressed -= OnClosePressed;
        }
		
        /// <summary>
        /// States take precedence in this order: Locked, then Failed, then ContentMissing, then
        /// Play. For example, a locked comic whose download also failed still reports Locked, and
        /// an unlocked comic with a recorded failure reports Failed even if its assets are present.
        /// </summary>
        private StoryBookComicEntry.StoryBookComicEntryState GetComicState(int worldId, int comicId) {
			Comic comic = this.worldConfig.worlds[worldId].comics[comicId];
			// A comic is locked when its (world, levelIndex) pair compares greater than the user's
			// highest reached world level.
			bool flag = new WorldLevelPair {
				world = worldId,
				level = comic.levelIndex
			} > this.user.highestWorldLevel;
			bool flag2 = !comic.ComicAssetsAvailable(this.assetService);
			bool flag3 = this._downloadFailedWorldId == worldId && this._downloadFailedComicId == comicId;
			return (!flag) ? ((!flag3) ? ((!flag2) ? StoryBookComicEntry.StoryBookComicEntryState.Play : StoryBookComicEntry.StoryBookComicEntryState.ContentMissing) : StoryBookComicEntry.StoryBookComicEntryState.Failed) : StoryBookComicEntry.StoryBookComicEntryState.Locked;
		}

		private void UpdateComicState(int worldId, int comicId) {
			this.view.SetEntryState(worldId, comicId, this.GetComicState(worldId, comicId));
		}

		/// <summary>
		/// Runs only when the mediator accepts input. The press is checked in order against lock
		/// and pending download, then a recorded failure, then asset availability.
		/// </summary>
		private void OnEntryPressed(int worldId, int comicId) {
			base.IfAcceptingInput(delegate
			{
				Comic comic = this.worldConfig.worlds[worldId].comics[comicId];
				bool flag = new WorldLevelPair
				{
					world = worldId,
					level = comic.levelIndex
				} > this.user.highestWorldLevel;
				if (flag || this._downloadingComic)
				{
					return;
				}
				// While any failure is recorded, a press on an unlocked entry only clears it and
				// recomputes the failed entry's state. Because the ids are already -1 when
				// UpdateComicState runs, that entry falls back to ContentMissing or Play.
				if (this._downloadFailedWorldId >= 0 && this._downloadFailedComicId >= 0)
				{
					int downloadFailedWorldId = this._downloadFailedWorldId;
					int downloadFailedComicId = this._downloadFailedComicId;
					this._downloadFailedWorldId = -1;
					this._downloadFailedComicId = -1;
					this.UpdateComicState(downloadFailedWorldId, downloadFailedComicId);
					return;
				}
                // Only the first resource path is forced to download. The entry shows Downloading
                // until the delayed check runs.
                if (!comic.ComicAssetsAvailable(this.assetService))
                {
                    this._downloadingComic = true;
                    this.assetService.ForceDownloadResource(comic.GetResourcePaths()[0]);
                    this.view.SetEntryState(worldId, comicId, StoryBookComicEntry.StoryBookComicEntryState.Downloading);
                    // For world 3 and level index 7, st2 becomes "w03l07".
                    trackingService.TrackEvent("Storybook", new Dictionary<string, object>
                    {
                        {"st1", "Download"},
                        {"st2", $"w{worldId:d2}l{comic.levelIndex:d2}"}
                    });

                    // After 4 seconds the result is checked only if the view is still active.
                    // Otherwise the flag stays set until the next OnShow resets it.
                    this.delayedExecution.Dispatch(4f, delegate
                    {
                        if (base._viewState == UIFlow.ViewState.Active)
                        {
                            this._downloadingComic = false;
                            if (!comic.ComicAssetsAvailable(this.assetService))
                            {
                                this._downloadFailedComicId = comicId;
                                this._downloadFailedWorldId = worldId;
                            }
                            this.UpdateComicState(worldId, comicId);
                        }
                    });
                }
                else
                {
					// For an available comic, it fills the shared comic state and records this
					// world and comic as the story book's start position. A later OnShow passes
					// that position to the view's Init.
					ManagedViewEventSignal managedViewEvent_ = this.managedViewEvent;
					this.uiState.comic.Reset();
					this.uiState.comic.worldIndex = worldId;
					this.uiState.comic.comicData = comic;
					// When invoked, this callback starts loading and dispatches "!StoryBook" to
					// return to this screen.
					this.uiState.comic.callback = delegate()
					{
						this.loadingScreen.StartLoading(delegate
						{
							managedViewEvent_.Dispatch("!StoryBook");
						});
					};
					this.uiState.comic.source = UIState.Comic.Source.Storybook;
					this.uiState.storyBook.Reset();
					this.uiState.storyBook.startWorld = worldId;
					this.uiState.storyBook.startComic = comicId;
					// Marking the view AnimatingOut before loading keeps any pending download
					// check from acting on it.
					base._viewState = UIFlow.ViewState.AnimatingOut;
					this.loadingScreen.StartLoading(delegate
					{
						managedViewEvent_.Dispatch("!DisplayComic");
					});
					achievementsService.Unlock("ACHIEVEMENT_ID_STORYBOOK");
				}
			});
		}

        /// <summary>
        /// World 0 gets the prologue title and every other world gets the chapter title formatted
        /// with its id. The subtitle key uses the levelDataProvider world entry, and the two parts
        /// are joined by a newline.
        /// </summary>
        private string GetChapterText(int worldId) {
			string arg = string.Empty;
			string text = this.localizationService.GetText("world_subtitle_" + levelDataProvider.worlds[worldId], new object[0]);
			if (worldId == 0) {
				arg = this.localizationService.GetText("world_chapter_title_prolog", new object[0]);
			} else {
				arg = this.localizationService.GetText("world_chapter_title", new object[]
				{
					worldId
				});
			}
			return string.Format("{0}\n{1}", arg, text);
		}

        /// <summary>
        /// Stops world map music, clears all download state and rebuilds every entry from current
        /// progress and asset availability.
        /// </summary>
        protected override void OnShow() {
			base.OnShow();
			this.audioService.FadeOut(MusicStreamId.WorldMap);
			this._downloadingComic = false;
			this._downloadFailedWorldId = -1;
			this._downloadFailedComicId = -1;
			string text = this.localisationService.GetText("ui_storybook_locked_title", new object[0]);
			string @string = this.localisationService.GetText("ui_storybook_locked_body", new object[0]);
			List<string> list = new List<string>();
			List<StoryBookComicData> list2 = new List<StoryBookComicData>();
			// A world is shown, with its chapter text, only while the end-of-content pair compares
			// greater than a pair for that world.
			for (int i = 0; i < this.worldConfig.worlds.Count; i++) {
				if (!(this.settings.releaseDates.endOfContent <= new WorldLevelPair {
					world = i
				})) {
					list.Add(this.GetChapterText(i));
					for (int j = 0; j < this.worldConfig.worlds[i].comics.Count; j++) {
						Comic comic = this.worldConfig.worlds[i].comics[j];
						// Null comic slots are skipped, so comicId keeps its position in the
						// world's list.
						if (comic != null) {
							StoryBookComicEntry.StoryBookComicEntryState comicState = this.GetComicState(i, j);
							// The comic number is one-based: world 2's first comic gives the key
							// "world02_comic01".
							string arg = string.Format("world{0:d2}_comic{1:d2}", i, j + 1);
							string text2 = this.localisationService.GetText("ui_storybook_title_" + arg, new object[0]);
							string text3 = this.localisationService.GetText("ui_storybook_body_" + arg, new object[0]);
							list2.Add(new StoryBookComicData
							{
								lockedComicTitle = ((comicState != StoryBookComicEntry.StoryBookComicEntryState.ContentMissing) ? text : text2),
								lockedComicBody = ((comicState != StoryBookComicEntry.StoryBookComicEntryState.ContentMissing) ? string.Format(@string, LevelDataProvider.CalculateGlobalLevelIndex(i, comic.levelIndex)) : text3),
								unlockedComicTitle = text2,
								unlockedComicBody = text3,
								overlayDownloading = this.localisationService.GetText("ui_storybook_overlay_downloading", new object[0]),
								overlayFailed = this.localisationService.GetText("ui_storybook_overlay_failed", new object[0]),
								previewScreenshotId = i,
								worldId = i,
								comicId = j,
								state = comicState
							});
						}
					}
				}
			}
			// The start world and comic come from the story book UI state. That state is set when
			// a comic is opened from this screen.
			this.view.Init(list2, list, this.uiState.storyBook.startWorld, this.uiState.storyBook.startComic);
			this.loadingScreen.FinishLoading(delegate
			{
			}, 1f);
            trackingService.TrackEvent("Storybook", new Dictionary<string, object>
            {
                {"st1", "Open"}
            });
        }

        /// <summary>
        /// Restores world map music, tracks the close, marks the view animating out and dispatches
        /// "!Close" once loading has started.
        /// </summary>
        private void OnClosePressed() {
			base.IfAcceptingInput(delegate
			{
				this.audioService.FadeIn(MusicStreamId.WorldMap, AudioId.Default);
                trackingService.TrackEvent("Storybook", new Dictionary<string, object>
                {
                    {"st1", "Close"}
                });
                ManagedViewEventSignal managedViewEvent_ = this.managedViewEvent;
				this._viewState = UIFlow.ViewState.AnimatingOut;
				this.loadingScreen.StartLoading(delegate
				{
					managedViewEvent_.Dispatch("!Close");
				});
			});
		}

        /// <summary>
        /// The hardware back button behaves exactly like the close button.
        /// </summary>
        protected override void OnBackButtonPressed() {
			this.OnClosePressed();
		}

        /// <summary>
        /// Sets the localized title and asks the view to refresh.
        /// </summary>
        public override void RefreshView() {
			this.view.titleText = this.localisationService.GetText("ui_storybook_title", new object[0]);
			this.view.Refresh();
		}
	}
}
