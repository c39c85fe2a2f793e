using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Decides at the end of a move whether the level is won. A boss level is won when the boss is
	/// out of health. Otherwise it is won when every objective is collected; a level without
	/// objectives is won on its score, once its moves are used up and the first star is reached.
	/// </summary>
	public class CheckWinningConditions : Command
	{
		[Inject]
		public ReturnValue<bool> isWon { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IObjectives objectives { get; set;}

		[Inject]
		public IBossBattle bossBattle { get; set;}

		[Inject]
		public IScore score { get; set;}

		public override void Execute()
		{
			if(level.hasBoss)
			{
				isWon.value = bossBattle.players != null && !bossBattle.players[PlayerTypeId.Boss].isAlive;
				return;
			}

			if(objectives.GetProgress().amountRequired > 0)
			{
				isWon.value = objectives.allObjectivesFullfilled;
				return;
			}

			bool outOfMoves = level.maxMoves > 0 && round.moves >= round.maxMoves;
			isWon.value = outOfMoves && level.starThresholds.Count > 0 && score.amount >= level.starThresholds[0];
		}
	}
}
