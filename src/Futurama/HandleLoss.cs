/*
 * Reports a lost round. It logs and tracks the loss reason, stores it in the UI state, deducts
 * pregame boosts and tells the companion. After a delay it enters the losing phase and shows the
 * screen chosen for that reason. The command retains itself at the start and releases only inside
 * the delayed callback, so it stays alive past Execute until the transition runs.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class HandleLoss : HandleScreenFlow
	{
		[Inject]
		public LossReasonId lossReason { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public ICompanion companion { get; set; }
		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public DeductPregameBoostsSignal deductPregameBoosts { get; set; }
		[Inject]
		public HideBoardSignal hideBoard { get; set; }
		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }
		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }
		[Inject]
		public IUIState uiState { get; set; }

		private string screenId;

		public override void Execute()
		{
			Retain();

			Log.Info("LOST ROUND " + lossReason + " [" + level.name + "]");


			Dictionary<string, string> actionParams = new Dictionary<string, string>();
			actionParams.Add("name","Lost");
			actionParams.Add("reason",lossReason.ToString());
			actionParams.Add("level", levelDataProvider.currentGlobalLevelIndex.ToString());
			PlaytestCloud.TrackEvent(actionParams);
			uiState.lost.lossReason = lossReason;
			deductPregameBoosts.Dispatch();
			companion.LevelLose();

			screenId = GetScreenId(lossReason);

			float delay = 0.5f;
			// When no move is possible, the match is ended here and the board is hidden. The wait
			// then becomes the setting's board-hide duration instead of half a second.
			if(lossReason == LossReasonId.NoMovePossible)
			{
				handleMatchEnd.Dispatch(LastRoundStatistics.Result.Lost, -1);
				bool showBoard = false;
				hideBoard.Dispatch(showBoard);
				delay = settings.view.lastHurrahBoardHidePhaseDuration;
			}

			delayedExecution.Dispatch(delay, () => { SwitchToLoseingPhase(); });
		}

		private void SwitchToLoseingPhase()
		{
			SwitchToPhase(PhaseType.Losing, GAME_SCREEN_ID, screenId);
			Release();
		}

		/// <summary>
		/// NoMovePossible and any unlisted reason both map to the Quit screen.
		/// </summary>
		private string GetScreenId(LossReasonId lossReason)
		{
			switch (lossReason)
			{
			case LossReasonId.OutOfMoves:
				return "Lost";
			case LossReasonId.ClimberReachedTop:
				return "LostClimber";
			case LossReasonId.NoMovePossible:
				return "Quit";
			case LossReasonId.OutOfHitpoints:
				return "LostHealth";
			default:
				return "Quit";
			}
		}
	}
}
