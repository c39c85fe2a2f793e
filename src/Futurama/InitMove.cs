/*
 * Starts a move after a swap. It clears per-move round state, counts the move in running mode, and
 * resets the hint and the moves UI. It then lets dropping, the companion and two systems react to
 * the swap. The companion's state is saved as previousState first, which PrepareNextMove compares
 * against to spot a freshly charged companion.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class InitMove : Command
	{
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public ResetHintSignal resetHint { get; set; }
		[Inject]
		public UpdateMovesUISignal updateMovesUI { get; set; }
		[Inject]
		public HandleDroppingSignal handleDropping { get; set; }
		[Inject]
		public PostSwapCompanionSignal postSwapCompanion { get; set;}
		[Inject]
		public ReloadAfterSwapSystem reloadAfterSwap { get; set; }
		[Inject]
		public SpiderCleanupSystem spiderCleanupSystem { get; set; }
		[Inject]
		public DeductPregameBoostsSignal deductPregameBoosts { get; set; }
		[Inject]
		public IRateUsStatistics rateUsStatistics { get; set; }
		[Inject]
		public ICompanion companion { get; set; } 

		public override void Execute()
		{
			round.illegalMoves = 0;
			round.lastActionType = LastActionType.Swap;
			companion.previousState = companion.state;
			round.executedPostMoveActions = false;

			switch (round.gameMode){
			case GameMode.Running:
				// A move count of zero means this is the first move of the round, so level start,
				// the session round count and boost deduction happen once per round.
				if(round.moves == 0)
				{
					user.didStartLevel = true;
					rateUsStatistics.roundsInCurrentSession++;
					deductPregameBoosts.Dispatch();
				}
			
				++round.moves;
				++lastRoundStatistics.moves;
				break;
			default:
			// Tutorial moves are not added to the round's moves or the statistics.
			case GameMode.Tutorial:
				break;
			}
			
			resetHint.Dispatch();
			updateMovesUI.Dispatch(0f);
			
			// The list is a fresh output for dropping listeners, and its contents are not used
			// here.
			List<Entitas.Entity> spawnedGems = new List<Entitas.Entity>();
			handleDropping.Dispatch(spawnedGems);
			postSwapCompanion.Dispatch();

			// The two systems run directly, after the signals, in this order.
			reloadAfterSwap.Execute();
			spiderCleanupSystem.Execute();
		}
	}
}
