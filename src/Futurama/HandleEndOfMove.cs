/*
 * Decides what follows a finished move. In running and tutorial modes, it first applies any
 * pending boss-battle colour combo and refreshes objective progress and the companion. It then
 * asks whether the game is won, records that answer in the round stats, and picks a win, one of
 * three losses, or the next post-move phase. In last-hurrah mode it skips all checks and enters
 * the post-move phase directly. Listeners answer through ReturnValue objects that are filled
 * during Dispatch, so their values are read right after each call.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class HandleEndOfMove : Command
	{
		[Inject]
		public BossBattleTriggerComboEffectSignal bossBattleTriggerComboEffect { get; set; }
		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set; }
		[Inject]
		public GetObjectiveProgressSignal getObjectiveProgress{ get; set; }
		[Inject]
		public CheckWinningConditionsSignal checkWinningConditions{ get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public ILevel level { get; set; }
		[Inject]
		public ILocalizationService localizationService { get; set; }
		[Inject]
		public HandleWinSignal handleWin { get; set; }
		[Inject]
		public HandleLossSignal handleLoss { get; set; }
		[Inject]
		public UpdateRoundStatsSignal updateRoundStats { get; set; }
		[Inject]
		public MoveEndCompanionSignal moveEndCompanion { get; set; }
		[Inject]
		public IGameMessage gameMessage { get; set; }
		[Inject]
		public IBossBattle bossBattle { get; set; }
		[Inject]
		public IClimber climber { get; set; }
		[Inject]
		public IGamePhases phases { get; set; }
		[Inject]
		public ISettings settings { get; set; }
		[Inject]
		public HandleSpawnClimberSignal handleSpawnClimber  { get; set; }
		
		public override void Execute()
		{
			// The default label falls through to the Running case, so any unlisted mode is treated
			// like a normal move.
			switch (round.gameMode){
			default:
			case GameMode.Tutorial:
			case GameMode.Running:
				if (bossBattle.players != null) {
					ApplyColorComboDamage ();
					updateBossBattleUI.Dispatch ();
				}
				// The progress list is created just for this call, and its contents are not read
				// here.
				getObjectiveProgress.Dispatch (new ReturnValue<System.Collections.Generic.List<ObjectiveProgress>> ());
				moveEndCompanion.Dispatch ();
				ReturnValue<bool> isGameWon = new ReturnValue<bool> ();
				checkWinningConditions.Dispatch (isGameWon);
				bool statsIsGameWon = isGameWon.value;
				updateRoundStats.Dispatch (statsIsGameWon);
				bool force = false;
				HandleResult (statsIsGameWon, force);
				break;
			case GameMode.LastHurrah:
				phases.Enter (PhaseType.PostMoveActions4);
				break;
			}
		}

		private void ApplyColorComboDamage()
		{
			// The combo flag of whoever just moved decides the hit, and the opponent takes
			// settings.colorComboAttackValue extra damage. For example, if the user moves with the
			// flag set, the boss's damage grows by that value.
			if(bossBattle.players[round.currentPlayerType].colorComboActivate == true)
			{
				bossBattle.players[round.currentPlayerType == PlayerTypeId.Boss? PlayerTypeId.User : PlayerTypeId.Boss].damage += settings.colorComboAttackValue;
				bossBattleTriggerComboEffect.Dispatch (round.currentPlayerType);
			}
			// Flags for both sides are cleared afterwards whether or not a combo fired, so a flag
			// counts for one move only.
			foreach(BossBattle.Player player in bossBattle.players.Values)
				player.colorComboActivate = false;
		}

		private void HandleResult(bool isGameWon, bool forceNextMove)
		{
			// The order of these checks sets the priority. A win beats every loss, running out of
			// moves beats a climber at the top, and hitpoints are checked last. When forceNextMove
			// is set, the moves and climber losses are skipped, but the hitpoint loss still
			// applies.
			if(isGameWon == true)
			{
				handleWin.Dispatch ();
			} else if(PlayerOutOfMoves() == true && forceNextMove == false)
			{
				handleLoss.Dispatch (LossReasonId.OutOfMoves);
			} else if(climber.climbersReachedTop.Count > 0 && forceNextMove == false)
			{
				handleLoss.Dispatch (LossReasonId.ClimberReachedTop);
			} else if(level.hasBoss == true && bossBattle.players [PlayerTypeId.User].isAlive == false)
			{
				handleLoss.Dispatch (LossReasonId.OutOfHitpoints);
			} else 
			{
				// The cascade message and counter reset happen only when play continues. Tutorial
				// rounds do not spawn climbers.
				HandleCascadeScoreMessage ();
				if (round.gameMode != GameMode.Tutorial)
				{
					handleSpawnClimber.Dispatch();
				}
				phases.Enter (PhaseType.PostMoveActions4);
			}
		}
		
		private bool PlayerOutOfMoves()
		{
			// The limit is switched on by the level's maxMoves being above zero, but the
			// comparison uses the round's own maxMoves.
			return level.maxMoves > 0 && round.moves >= round.maxMoves;
		}

		private void HandleCascadeScoreMessage()
		{
			int cascades = round.cascades;
			if(cascades >= settings.cascadeMessageThreshold) {
				// The roll is compared with a percentage setting. With a setting of 30, rolls
				// below 30 pick the celebration and the rest pick the cascade message.
				int probability = Alsanor.Utils.SeededRandom.NextInt(100);
				if(probability < settings.probabilityForCharacterCelebrationOnCascade) {
					gameMessage.Set (GameMessageType.Celebration);
				} else {
					gameMessage.Set (GameMessageType.Cascade);
				}
			}
			// The cascade count is cleared whether or not a message was set, so each move starts
			// counting from zero.
			round.cascades = 0;
		}
	}
}
