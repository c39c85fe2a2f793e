/*
 * After a won level, waits for the win banner to finish, then decides what comes next. The options
 * are an optional modal, an unseen story comic, a one-time boost gift, and finally either
 * advancing to the next level or the round-finished screen. Execute retains the command and polls
 * slowUpdate until game.wonBannerFinished is set. OnContinue then chains the steps: the modal's
 * callback runs the comic step or DispatchRoundFinishedOrGiftBoost, and the comic's callback runs
 * DispatchRoundFinishedOrGiftBoost. That last method releases the command, and _newComic carries
 * into it whether a comic was started.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class DecideWhatToDoAfterLastHurrah : Command
	{
		/// <summary>
		/// Set in OnContinue and read later in DispatchRoundFinishedOrGiftBoost, after any modal or
		/// comic has closed.
		/// </summary>
		private bool				_newComic			= false;

		public DecideWhatToDoAfterLastHurrah() : base() {}

		[Inject] public ILevelDataProvider		levelDataProvider			{ get; set; }
		[Inject] public IWorldConfig 			worldConfig					{ get; set; }
		[Inject] public ManagedViewEventSignal	managedViewEvent			{ get; set; }
		[Inject] public IAssetService			assetService				{ get; set; }
		[Inject] public IUIFlow					uiFlow						{ get; set; }
		[Inject] public SlowUpdateSignal		slowUpdate					{ get; set; }
		[Inject] public IUser					user						{ get ; set ; }
		[Inject] public IBoostsConfig			boostsConfig				{ get; set; }
		[Inject] public IGame					game						{ get; set; }
		[Inject] public ILoadingScreenService   loadingScreenService     { get; set; }
		[Inject] public IAudioService 			audioService 				{ get; set; }
		[Inject] public AdvanceToNextLevelSignal advanceToNextLevel			{ get; set; }
		[Inject] public IUIState 				uiState						{ get; set; }

		public override void Execute()
		{
			// The rest runs from slowUpdate and UI callbacks, so the command must stay alive until
			// the Release at the end of DispatchRoundFinishedOrGiftBoost.
			Retain ();

			if (game.wonBannerFinished) {
				OnContinue ();
			} else {
				slowUpdate.AddListener (OnUpdate);
			}
		}

		void OnUpdate(float deltaTime) {
			if (game.wonBannerFinished) {
				// The listener is removed first so OnContinue runs only once.
				slowUpdate.RemoveListener (OnUpdate);
				OnContinue ();
			}
		}

		public void OnContinue()
		{
			// Local copy captured by the loading-screen lambda below.
			var managedViewEvent_ 	= managedViewEvent;

			// Default next step. It is replaced by the comic step when a new comic is shown, and
			// it becomes the modal's callback if a modal exists.
			var command				= new Action(DispatchRoundFinishedOrGiftBoost);
			var levelIndex			= levelDataProvider.currentLevelIndex;
			var worldIndex			= levelDataProvider.currentWorldIndex;

			var currentWorld		= worldConfig.worlds[levelDataProvider.currentWorldIndex];

			var comic				= currentWorld.GetComic(levelIndex, Comic.DisplayTime.LevelWon);
			var modal				= currentWorld.GetModal(levelIndex, Modal.DisplayTime.LevelWon);

			_newComic				= false;

			// A comic is shown only when it exists, story is enabled and its progress marker for
			// this world is not set.
			if( comic != null && user.hasStoryEnabled && !user.progressMarkers.IsSet(worldIndex, comic))
			{
                if(comic.ComicAssetsAvailable(assetService))
                {
	                _newComic			= true;

					//	Must fade out audio when we go into Comic to stop the roundend score etc
					audioService.FadeOut(MusicStreamId.Game);

					//	setup ui state comic data
					uiState.comic.Reset();
					uiState.comic.worldIndex			= worldIndex;
					uiState.comic.comicData				= comic;
					// After the comic, flow returns to the gift or round-finished decision.
					uiState.comic.callback 				= DispatchRoundFinishedOrGiftBoost;
					uiState.comic.source				= UIState.Comic.Source.Game;

                    // Deferred: this starts loading and then opens the comic, and runs only when
                    // command is invoked below or by the modal.
                    command			= () => 
						loadingScreenService.StartLoading(() => {
                            managedViewEvent_.Dispatch("!DisplayComic");
                        });
                }
                else
                {
                    // With assets missing, the comic is skipped and _newComic stays false, so flow
                    // ends at the round-finished screen.
                    Log.Warning("CDN : REQUESTED RESOURCE UNAVAILABLE " + comic.resourcePath);
                }
			} 

			// The modal comes first and its callback runs command, giving the order modal, comic,
			// then gift or finish.
			if( modal != null )
			{
				uiState.modal.modalData	= modal;
				uiState.modal.worldId	= levelDataProvider.currentWorldId;
				uiState.modal.callback	= command;

				managedViewEvent.Dispatch("!Modal");
			} 
			else 
			{
				command();
			}
		}

		private void DispatchRoundFinishedOrGiftBoost()
		{
			var boost		= boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

			// The progress marker makes each boost type's gift happen only once.
			if( boost != null && !user.progressMarkers.IsSet( ProgressMarkerHelper.GetMarkerForBoostGifted( boost.type ) ) )
			{
				user.progressMarkers.Add( ProgressMarkerHelper.GetMarkerForBoostGifted( boost.type ) );
				user.GetBoostData( boost.type ).amount	 	+= boost.giftAmount;
				
				uiState.boostGift.boostConfig	= boost;
				managedViewEvent.Dispatch("!GiftBoost");
			}
			else
			{
				if( _newComic )
				{
					//	process next level here so that WaitingScreenView does not mess with the comics visuals
                    bool animated = true;
					advanceToNextLevel.Dispatch( uiFlow.screenStack, animated ) ;
				}
				else
				{
					managedViewEvent.Dispatch("!RoundFinished");
				}
			}

			// Runs on every path, including after the gift view is dispatched, and matches the
			// Retain in Execute.
			Release();
		}
	}
}
