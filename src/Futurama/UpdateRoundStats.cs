using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Writes the move's outcome into the round's statistics at the end of each move: score and
	/// stars, objective progress, the move's cascades and the companion's charging. isWon tells
	/// whether this move won.
	/// </summary>
	public class UpdateRoundStats : Command
	{
		[Inject]
		public bool isWon { get; set;}

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IScore score { get; set;}

		[Inject]
		public IObjectives objectives { get; set;}

		[Inject]
		public GetObjectiveProgressSignal getObjectiveProgress { get; set;}

		[Inject]
		public ICompanion companion { get; set;}

		public override void Execute()
		{
			lastRoundStatistics.score = score.amount;
			lastRoundStatistics.stars = level.GetStarsForScore(score.amount);

			var progress = new ReturnValue<System.Collections.Generic.List<ObjectiveProgress>>();
			getObjectiveProgress.Dispatch(progress);
			lastRoundStatistics.objectivesProgress = progress.value;

			var total = objectives.GetProgress();
			lastRoundStatistics.objectiveItemsRequired = total.amountRequired;
			lastRoundStatistics.objectiveItemsCollected = total.amountCollected;
			lastRoundStatistics.objectivesCompletedFraction = isWon ? 1f : total.progress;

			lastRoundStatistics.amountCascades += round.cascades;
			lastRoundStatistics.cascadesHistory.Add(round.cascades);

			UpdateCompanionStats();
		}

		/// <summary>
		/// Counts the moves the companion has been charging; on the move it turns Ready, that count
		/// goes into the history and starts over.
		/// </summary>
		private void UpdateCompanionStats()
		{
			lastRoundStatistics.companionTotalCharge = companion.totalCharge;
			if (companion.state == CompanionState.Charging)
			{
				lastRoundStatistics.movesCompanionCharged++;
			}
			else if (companion.state == CompanionState.Ready && companion.previousState != CompanionState.Ready)
			{
				lastRoundStatistics.movesCompanionCharged++;
				lastRoundStatistics.movesCompanionChargedHistory.Add(lastRoundStatistics.movesCompanionCharged);
				lastRoundStatistics.movesCompanionCharged = 0;
			}
		}
	}
}
