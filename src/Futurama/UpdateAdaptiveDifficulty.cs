/*
 * After a round ends with the injected result, updates the user's attempts history and companion
 * charge multiplier. Only clean rounds count as an attempt: no boss, no tutorial, no boosts and no
 * bought extra moves. The multiplier is then scaled by won or lost factors toward min, average or
 * max bounds, once the start level is reached and the history is long enough.
 */
using System;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class UpdateAdaptiveDifficulty : Command
	{
		[Inject]
		public LastRoundStatistics.Result result { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITutorialList tutorialList { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		private const float GLOBAL_MODIFIER_BASE_FACTOR = 0.99f;

		public override void Execute()
		{
			bool hasTutorial = tutorialList.HasTutorial(levelDataProvider.currentLevel.name);
			bool isBossLevel = levelDataProvider.currentLevel.hasBoss;
			bool hasUsedBoosts = GetUsedBoosts();

			bool registerLastTry = !isBossLevel && !hasTutorial && !hasUsedBoosts;

			UpdateTriesHistory(registerLastTry);

			// Compares (world, level) in order against globalStartingAt, so world 2 level 0 is
			// past a start of world 1 level 5.
			bool startingAtReached = settings.adaptiveDifficulty.globalStartingAt.world < levelDataProvider.currentWorldIndex
									|| (settings.adaptiveDifficulty.globalStartingAt.world == levelDataProvider.currentWorldIndex
										&& settings.adaptiveDifficulty.globalStartingAt.level <= levelDataProvider.currentLevelIndex);
			bool enoughTriesForCalc = user.levelAttemptsHistory.Count >= settings.adaptiveDifficulty.globalAmountTriesForAverage;

			if (startingAtReached && enoughTriesForCalc && !(hasTutorial || isBossLevel))
			{
				// A boosted win leaves the multiplier alone; a boosted loss still adjusts it.
				if (!hasUsedBoosts || result != LastRoundStatistics.Result.Won)
				{
					AdjustCompanionChargeMultiplier();
				}
			}

			string valueMsg = "UpdateAdaptiveGameplay :: triesAmount [ ";
			foreach (int item in user.levelAttemptsHistory)
			{
				valueMsg += item + " ";
			}
			Log.Debug(valueMsg + "]");
		}

		/// <summary>
		/// True when any boost was used at least once or any extra moves were bought.
		/// </summary>
		private bool GetUsedBoosts()
		{
			bool usedBooster = false;
			foreach (var item in lastRoundStatistics.boostsUsed.Values)
			{
				usedBooster |= item > 0;
			}

			return (lastRoundStatistics.extraMovesBought > 0 ? true : usedBooster);
		}

		/// <summary>
		/// The last entry counts attempts on the level in progress. A counted win closes it and
		/// opens a new 0 entry, keeping at most triesHistoryMaxLength closed entries, so [2, 1, 3]
		/// with a maximum of 2 becomes [2, 1, 4, 0] and then [1, 4, 0]. An uncounted win resets the
		/// open entry to 0, a loss adds one, and any other result changes nothing.
		/// </summary>
		private void UpdateTriesHistory(bool shouldBeSaved)
		{
			if (result == LastRoundStatistics.Result.Won)
			{
				if (shouldBeSaved)
				{
					user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1]++;
					user.levelAttemptsHistory.Add(0);

					while (user.levelAttemptsHistory.Count > (settings.adaptiveDifficulty.triesHistoryMaxLength + 1))
					{
						user.levelAttemptsHistory.RemoveAt(0);
					}
				}
				else
				{
					user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1] = 0;
				}
			}
			else if (result == LastRoundStatistics.Result.Lost)
			{
				user.levelAttemptsHistory[user.levelAttemptsHistory.Count - 1]++;
			}
			// else do nothing
		}

		private void AdjustCompanionChargeMultiplier()
		{
			float averageAmountOfTries = user.GetAverageLevelAttempts(settings.adaptiveDifficulty.globalAmountTriesForAverage);

			if (averageAmountOfTries > 0)
			{
				Log.Debug("UpdateAdaptiveGameplay :: averageAmountOfTries = " + averageAmountOfTries);

				var globalModifier = settings.adaptiveDifficulty.GetGlobalModifier(levelDataProvider.currentWorldLevel);
				Log.Debug("UpdateAdaptiveGameplay :: globalModifier = " + globalModifier);
				if (globalModifier == null)
				{
					Log.Warning(string.Format("ADAPTIVE DIFFICULTY: COULD NOT FIND GLOBAL MODIFIER FOR {0}", levelDataProvider.currentWorldLevel), "");
					return;
				}

				var adaptiveDifficulty = settings.adaptiveDifficulty;
				var oldCompanionChargeMultiplier = user.companionChargeMultiplier;

				if (result == LastRoundStatistics.Result.Won)
				{
					// Share of moves left unused, so 15 moves of 20 gives 0.25. A max of zero or
					// less divides by 1, and the result is floored at 0.
					float fractionMovesLeft = (levelDataProvider.currentLevel.maxMoves - lastRoundStatistics.moves) / (float)(levelDataProvider.currentLevel.maxMoves <= 0 ? 1 : levelDataProvider.currentLevel.maxMoves);
					fractionMovesLeft = Math.Max(0, fractionMovesLeft);
					Log.Debug("UpdateAdaptiveGameplay :: fractionMovesLeft = " + fractionMovesLeft);
					// A win can scale the multiplier in two steps. The first applies above
					// minValue while the average is under minTries; the second applies above
					// averageValue while it is under maxTries. Each step is floored at its bound,
					// and both can apply in one call. A multiplier of 1.2 with wonModifierIn 0.2
					// and 0.25 moves left gives 1.2 × 0.94 = 1.128.
					if (user.companionChargeMultiplier > adaptiveDifficulty.minValue && averageAmountOfTries < globalModifier.minTries)
					{
						var multiplierSetWon = user.companionChargeMultiplier * (GLOBAL_MODIFIER_BASE_FACTOR - globalModifier.wonModifierOut * fractionMovesLeft);
						user.companionChargeMultiplier = Math.Max(multiplierSetWon, adaptiveDifficulty.minValue);
					}

					if (user.companionChargeMultiplier > adaptiveDifficulty.averageValue && averageAmountOfTries < globalModifier.maxTries)
					{
						var multiplierSetWon = user.companionChargeMultiplier * (GLOBAL_MODIFIER_BASE_FACTOR - globalModifier.wonModifierIn * fractionMovesLeft);
						user.companionChargeMultiplier = Math.Max(multiplierSetWon, adaptiveDifficulty.averageValue);
					}
				}
				else if (result == LastRoundStatistics.Result.Lost)
				{
					// A loss can also scale it in two steps. The first applies below maxValue
					// while the average exceeds maxTries, capped at maxValue; the second applies
					// below averageValue while it exceeds minTries, capped at averageValue.
					if (user.companionChargeMultiplier < adaptiveDifficulty.maxValue && averageAmountOfTries > globalModifier.maxTries)
					{
						user.companionChargeMultiplier = Math.Min(user.companionChargeMultiplier * globalModifier.lostModifierOut, adaptiveDifficulty.maxValue);
					}

					if (user.companionChargeMultiplier < adaptiveDifficulty.averageValue && averageAmountOfTries > globalModifier.minTries)
					{
						user.companionChargeMultiplier = Math.Min(user.companionChargeMultiplier * globalModifier.lostModifierIn, adaptiveDifficulty.averageValue);
					}
				}
				// else do nothing

				Log.Debug(string.Format("UpdateAdaptiveGameplay :: companionChargeMultiplier {0} = > {1}", oldCompanionChargeMultiplier, user.companionChargeMultiplier));
			}
		}
	}
}
