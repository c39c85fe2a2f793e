/*
 * Fills an app-tracking payload in place with the player's current state. It copies plain values
 * from the user and general config, then derives the furthest level's global index and name, a
 * reason taken from recently opened screens, and two adaptive-difficulty figures. Callers see the
 * result on the object they passed in.
 */
using strange.extensions.command.impl;
using System;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class GatherAppTrackingData : Command
	{
		[Inject]
		public TrackingCall.AppTrackingData appTracking { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IGeneral general { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public IUIFlow uiFlow { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ICollections collections { get; set; }

		public override void Execute()
		{
			appTracking.configVersion = general.configVersion;
			appTracking.currency = user.currency;
			appTracking.lives = user.lives;
			appTracking.reader = user.hasStoryEnabled ? 1 : 0;
			appTracking.language = user.language;
			// Clamps a negative global index to 0 so maxLevel never drops below zero.
			appTracking.maxLevel = Math.Max(0, LevelDataProvider.CalculateGlobalLevelIndex(user.highestWorldIndex, user.highestLevelIndex));
			appTracking.maxWorldLevel = new WorldLevelPair() { world = user.highestWorldIndex, level = user.highestLevelIndex };
			if(user.highestWorldIndex >= 0 && user.highestWorldIndex < levelDataProvider.worlds.Count)
			{
				var worldTableKey = levelDataProvider.worlds[user.highestWorldIndex];
				var levelTable = levelDataProvider.GetLevelIndexTable(worldTableKey);
				// The name is written only when the highest world index points into
				// levelDataProvider.worlds, the user has played, and the level index lies inside
				// that world's table. An out-of-range world clears the name instead.
				if(user.hasPlayed && user.highestLevelIndex > -1 && user.highestLevelIndex < levelTable.Count)
				{
					appTracking.maxLevelName = levelTable[user.highestLevelIndex].name;
				}
			}
			else
			{
				appTracking.maxLevelName = string.Empty;
			}
			appTracking.reason = GetReason();
			appTracking.adaptiveDifficultyGlobalModifier = user.companionChargeMultiplier;
			appTracking.adaptiveDifficultyLevelModifier = GetLevelAdaptiveDifficultyModifier();
			appTracking.collectionProgress = collections.GetPeriodProgress(user.collectionsData.roundsPlayedInPeriod);
		}

		/// <summary>
		/// Walks the screen history from newest to oldest and returns the reason for the first
		/// screen whose lower-cased name matches, so ["WorldMap", "ExtraMovesPopup"] yields
		/// "out_of_moves". Within one name the checks run in the order boost, worldmap, extramoves,
		/// addlives. A null, empty or unmatched history returns an empty string.
		/// </summary>
		private string GetReason()
		{
			string reason = string.Empty;
			if (uiFlow.screenStackHistory != null && uiFlow.screenStackHistory.Count > 0)
			{
				var history = uiFlow.screenStackHistory;
				for (int i = history.Count - 1; i >= 0 ; i--)
				{
					string view = history[i];
					if (view.ToLower().Contains("boost"))
					{
						reason = "booster";
					}
					else if (view.ToLower().Contains("worldmap"))
					{
						reason = "World";
					}
					else if (view.ToLower().Contains("extramoves"))
					{
						reason = "out_of_moves";
					}
					else if (view.ToLower().Contains("addlives"))
					{
						reason = "out_of_life";
					}

					if(reason != string.Empty)
					{
						break;
					}
				}
			}

			return reason;
		}

		/// <summary>
		/// Returns 0 unless the current world level lies inside the inclusive startingAt..endingAt
		/// window and both modifier lookups succeed. The array index is the last attempts count,
		/// capped at the last slot, so 5 attempts with 3 modifiers picks modifiers[2].
		/// </summary>
		private float GetLevelAdaptiveDifficultyModifier()
		{
			if (settings.adaptiveDifficulty.startingAt <= levelDataProvider.currentWorldLevel
				&& levelDataProvider.currentWorldLevel <= settings.adaptiveDifficulty.endingAt)
			{
				var globalModifier = settings.adaptiveDifficulty.GetGlobalModifier(levelDataProvider.currentWorldLevel);
				var averageAttempts = user.GetAverageLevelAttempts(settings.adaptiveDifficulty.amountTriesForAverage);
				var levelModifier = settings.adaptiveDifficulty.GetLevelModifier(averageAttempts);
				if (globalModifier != null && levelModifier != null)
				{
					var modifiers = levelModifier.GetModifiers(globalModifier, averageAttempts);
					var attempts = Math.Min(user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1], modifiers.Length -1);
					return modifiers[attempts];
				}
			}
			return 0;
		}
	}
}
