/*
 * Starts a level chosen by index. It updates the collection timer, makes the level current, then
 * runs one of three start paths: first session, comic then level, or level alone. The chosen path
 * may wait behind a boost-unlocked popup or a loading screen; the command retains itself while
 * waiting, and each path releases it.
 */
using UnityEngine;
using strange.extensions.command.impl;
using System;
using Alsanor.Coroutines;

namespace Alsanor.Futurama
{
	public class StartLevel :Command
	{
		private bool _synced = false;

		[Inject]
		public int levelIndex { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public InitFirstSessionSignal initFirstSession { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public UpdateCollectionTimerSignal updateCollectionTimer { get; set; }

		public override void Execute()
		{
			updateCollectionTimer.Dispatch();

			int world = levelDataProvider.currentWorldIndex;
			Comic comic = worldConfig.worlds[world].GetComic(levelIndex, Comic.DisplayTime.LevelStart);

			var roadMapData = levelDataProvider;
			var levelChanged = currentLevelIndexChanged;
			roadMapData.SetCurrentLevel(levelIndex);
			levelChanged.Dispatch();

			// World 0, level 0 always takes the first-session path, even when a comic is due.
			bool isFirstLevel = (world == 0) && (levelIndex == 0);

			Action startLevel = () => { };
			if(isFirstLevel)
			{
				startLevel = StartFirstSession;
			}
			else if (comic != null && !user.progressMarkers.IsSet(world, comic))
			{
				startLevel = StartWithComic;
			}
			else
			{
				startLevel = StartWithoutComic;
			}

			// Reads the indices after SetCurrentLevel, so the boost lookup sees the level being
			// started.
			BoostConfig setBoost = boostsConfig.FindNewBoostForLevel(roadMapData.currentWorldIndex, roadMapData.currentLevelIndex);
			bool isNewBoostAvailable = setBoost != null && !user.progressMarkers.IsSet(ProgressMarkerHelper.GetMarkerForBoostUnlocked(setBoost.type));
			if (isNewBoostAvailable && settings.showBoostUnlockedPopup)
			{
				Retain();
				Action onReady_ = startLevel;
				// The loading screen and the start path run only once the popup's continue action
				// fires.
				uiState.boostUnlocked.onContinue = () => loadingScreenService.StartLoading(onReady_);
				managedViewEvent.Dispatch("!ShowBoostUnlocked");
			}
			else if (!isFirstLevel)
			{
				Retain();
				Action callback = startLevel;
				loadingScreenService.StartLoading(callback);
			}
			else
			{
				// The first level skips the loading screen and starts at once.
				startLevel();
			}

		}

		private void StartWithComic()
		{
			managedViewEvent.Dispatch("!StartLevelWithComic");
			Release();
		}

		private void StartWithoutComic()
		{
			managedViewEvent.Dispatch("!LoadGame");
			Release();
		}

		private void StartFirstSession()
		{
			initFirstSession.Dispatch();
			Release();
		}
	}
}
