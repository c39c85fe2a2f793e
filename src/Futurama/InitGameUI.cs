using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Fills the game UI's data: the score so far, the moves left and the objectives' progress.
	/// </summary>
	public class InitGameUI : Command
	{
		[Inject]
		public ReturnValue<GameUIData> gameUIData { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public GetObjectiveProgressSignal getObjectiveProgress { get; set; }

		public override void Execute()
		{
			ReturnValue<List<ObjectiveProgress>> objectiveProgress = new ReturnValue<List<ObjectiveProgress>>();
			getObjectiveProgress.Dispatch(objectiveProgress);

			gameUIData.value = new GameUIData {
				score = score.amount,
				moves = round.maxMoves - round.moves,
				objectiveProgress = objectiveProgress.value
			};
		}
	}
}
