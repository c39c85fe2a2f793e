/*
 * Runs between moves and hands control to the next player. Viral spreading takes priority, and in
 * tutorials so do activated pregame boosts. Otherwise score texts, magnets and cannons are
 * processed and PrepareMove looks for possible moves. With none left, the board is reshuffled once
 * per round, or the round is lost unless the companion can still act. Otherwise input is set up,
 * queued messages are shown and cleared, the turn may pass between user and boss, and either input
 * or the boss move begins.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class PrepareNextMove : Command
	{
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public IBoard board { get; set; }
		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		[Inject]
		public IViralSpread viralSpread { get; set; }
		[Inject]
		public HandleViralSpreadingSignal handleViralSpreading { get; set; }
		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set; }
		[Inject]
		public CheckForViralSpreadingSignal checkForViralSpreading { get; set; }
		[Inject]
		public InitInputSignal initInput { get; set; }
		[Inject]
		public HandleLossSignal handleLoss { get; set; }
		[Inject]
		public ReactivateMagnetsSignal reactivateMagnets { get; set; }
		[Inject]
		public RotateCannonsSignal rotateCannons { get; set; }
		[Inject]
		public EnterReceivingInputSignal enterReceivingInput { get; set; }
		[Inject]
		public ReshuffleGemsSignal reshuffleGems { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public ICompanion companion { get; set; }
		[Inject]
		public GetCompanionTargetsSignal getCompanionTargets { get; set; }
		[Inject]
		public EnterRenderRefillingSignal enterRenderRefilling { get; set; }
		[Inject]
		public IPregameBoost pregameBoost { get; set; }
		[Inject]
		public HandlePregameBoostsSignal handlePregameBoostsSignal { get; set; }
		[Inject]
		public ExecuteBossMoveSignal executeBossMove { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set; }
		[Inject]
		public IGameMessage gameMessage { get; set; }
		[Inject]
		public ShowGameMessageSignal showGameMessage { get; set; }
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public AddScoreTextsSignal addScroeTexts { get; set; }
	
		public override void Execute()
		{
			// In the spreading and tutorial-boost cases, this call prepares no move.
			if (viralSpread.isSpreading == true) {
				handleViralSpreading.Dispatch();
			} else if (round.gameMode == GameMode.Tutorial && pregameBoost.activatedBoosts.Count > 0) {
				handlePregameBoostsSignal.Dispatch();
			} else {
				addScroeTexts.Dispatch();
				reactivateMagnets.Dispatch();
				rotateCannons.Dispatch();
				PrepareMove();
			}
		}
		
		void PrepareMove()
		{
			List<PossibleMove> possibleMoves = new List<PossibleMove> ();
			// The unique-move count goes into both histories, while the score is computed from the
			// unfiltered list.
			findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);
			int uniqueMovesCount = findPossibleMoves.FilterUniquePossibleMoves(possibleMoves).Count;

			lastRoundStatistics.possibleMovesHistory.Add(uniqueMovesCount);
			user.AddMovesToHistory(uniqueMovesCount);
			int score = PossibleMovesHelper.CalculateScore(possibleMoves);
			lastRoundStatistics.matchesScoreHistroy.Add(score);

			// StartGame sets canReshuffle to true and it is cleared here after use, allowing one
			// reshuffle per round. Refilling is entered and the method returns before input is set
			// up.
			if(possibleMoves.Count == 0 && settings.smartRefill.reshuffleEnabled && round.canReshuffle == true)
			{
				reshuffleGems.Dispatch();
				round.canReshuffle = false;
				enterRenderRefilling.Dispatch();
				gameMessage.Set(GameMessageType.Reshuffle);
				ShowAndFlushOverlayMessages();
				return;
			}
			else if(possibleMoves.Count == 0 && CanActivateCompanion() == false)
			{
				handleLoss.Dispatch(LossReasonId.NoMovePossible);
				return;
			}

			initInput.Dispatch();
			ShowAndFlushOverlayMessages();
			
			// The flag is set from level.hasBoss after each check. In boss levels the turn flips
			// on each later call. In levels without a boss the flag ends up false, so no switch
			// follows.
			if(round.shouldSwitchPlayer == true)
				round.currentPlayerType = round.currentPlayerType == PlayerTypeId.Boss? PlayerTypeId.User : PlayerTypeId.Boss;
			round.shouldSwitchPlayer = level.hasBoss;
			
			if(round.currentPlayerType == PlayerTypeId.User)
				enterReceivingInput.Dispatch();
			else
				executeBossMove.Dispatch();
			
			updateBossBattleUI.Dispatch();
			// The boss does not have viral spreading, so don't check for it in case of its move
			if (round.currentPlayerType == PlayerTypeId.User) {
				checkForViralSpreading.Dispatch(); 
			}
		}
		
		bool CanActivateCompanion()
		{
			// The companion only counts when it is Ready and its target query returns at least one
			// target. Listeners fill the list during Dispatch.
			bool canActivate = companion.state == CompanionState.Ready;
			if(canActivate == true)
			{
				List<int> targets = new List<int>();
				getCompanionTargets.Dispatch(targets);
				canActivate = targets.Count > 0;
			}
			return canActivate;
		}

		void ShowAndFlushOverlayMessages()
		{
			if(ShouldShowCompanionChargedMessage())
			{
				// firstLoad is true only on the move where the companion became Ready, and is sent
				// as message level 1. Later moves while it stays Ready send 0.
				bool firstLoad = (companion.state == CompanionState.Ready 
				                  && companion.previousState != CompanionState.Ready );
				gameMessage.Set(GameMessageType.Companion, firstLoad ? 1 : 0);
			}

			// Messages are shown only on the user's turn, but Reset runs either way, so a message
			// queued during a boss turn is dropped.
			if(gameMessage.type != GameMessageType.None && round.currentPlayerType == PlayerTypeId.User)
				showGameMessage.Dispatch(gameMessage.type, gameMessage.messageLevel);

			gameMessage.Reset();
		}

		bool ShouldShowCompanionChargedMessage()
		{
			return !level.hasBoss && companion.state == CompanionState.Ready;
		}
	}
}
