/*
 * Base for tracking commands, with helpers that copy user state, the current level and last-round
 * statistics into a TrackingCall before a subclass sends it. Each helper writes only its own
 * fields, so subclasses call just the ones their call type needs.
 */
using strange.extensions.command.impl;
using System;
using System.Linq;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class TrackBase : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public GatherAppTrackingDataSignal gatherAppTrackingData { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		protected void FillUserData(TrackingCall trackingCall)
		{
			// Passes the call's own app-tracking object to the signal, so any handler that writes
			// into it fills this call.
			gatherAppTrackingData.Dispatch(trackingCall.appTracking);
		}

		protected void FillLevelData(TrackingCall trackingCall)
		{
			trackingCall.currentLevel = levelDataProvider.currentGlobalLevelIndex;
			trackingCall.currentWorldLevel = levelDataProvider.currentWorldLevel;
			if (levelDataProvider.currentLevel != null)
			{
				trackingCall.currentLevelName = levelDataProvider.currentLevel.name;
				trackingCall.maxMoves = levelDataProvider.currentLevel.maxMoves;
			}
			else
			{
				// Without a current level, the name becomes "OutOfRange42" for global index 42,
				// and maxMoves stays unset.
				trackingCall.currentLevelName = "OutOfRange" + trackingCall.currentLevel;
			}
		}

		protected void FillRoundStats(TrackingCall trackingCall)
		{
			trackingCall.moves = lastRoundStatistics.moves;
			trackingCall.score = lastRoundStatistics.score;
			trackingCall.stars = lastRoundStatistics.stars;
			trackingCall.itemsBought = lastRoundStatistics.itemsBought;
			trackingCall.boostsUsed = lastRoundStatistics.boostsUsed;
			trackingCall.purchasedBoostsUsed = lastRoundStatistics.purchasedBoostsUsed;
			trackingCall.result = lastRoundStatistics.result;
			trackingCall.objectiveItemsRequired = lastRoundStatistics.objectiveItemsRequired;
			// Collected items are capped at the required count, so 12 collected of 10 required
			// reports 10.
			trackingCall.objectiveItemsCollected = Math.Min(lastRoundStatistics.objectiveItemsCollected,
				lastRoundStatistics.objectiveItemsRequired);
			trackingCall.bulletsCreated = lastRoundStatistics.bulletsCreated;
			trackingCall.bombsCreated = lastRoundStatistics.bombsCreated;
			trackingCall.rainbowsCreated = lastRoundStatistics.rainbowsCreated;
			trackingCall.supersMerged = lastRoundStatistics.supersMerged;
			trackingCall.companionUsed = lastRoundStatistics.companionUsed;
			trackingCall.amountReshuffles = lastRoundStatistics.amountReshuffles;
			// A negative charge count is reported as 0.
			trackingCall.movesCompanionCharged = lastRoundStatistics.movesCompanionCharged <= 0 ? 0 : lastRoundStatistics.movesCompanionCharged;
			// Skipped for an empty history, which also avoids dividing by zero.
			if (lastRoundStatistics.movesCompanionChargedHistory.Count > 0)
			{
				trackingCall.averageAmountMovesBeforeCompanion = lastRoundStatistics.movesCompanionChargedHistory.Sum() / lastRoundStatistics.movesCompanionChargedHistory.Count;
			}
			// Skipped when the required charge is zero or negative; a total of 300 with 100
			// required reports 3.
			if (lastRoundStatistics.companionRequiredCharge > 0)
			{
				trackingCall.possibleAmountCompanionCharges = lastRoundStatistics.companionTotalCharge / lastRoundStatistics.companionRequiredCharge;
			}
			trackingCall.cascadesStats = new TrackingCall.Stats(lastRoundStatistics.cascadesHistory);
			trackingCall.possibleMovesStats = new TrackingCall.Stats(lastRoundStatistics.possibleMovesHistory);
		}
	}
}
