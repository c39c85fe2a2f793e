using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Lists the progress of every objective, item types first, then colours, each capped at its
	/// target, hands the list back and tells the HUD.
	/// </summary>
	public class GetObjectiveProgress : Command
	{
		[Inject]
		public ReturnValue<List<ObjectiveProgress>> progress { get; set;}

		[Inject]
		public IObjectives objectives { get; set;}

		[Inject]
		public IRoundStats roundStats { get; set;}

		[Inject]
		public IColors colors { get; set;}

		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdated { get; set;}

		public override void Execute()
		{
			var list = new List<ObjectiveProgress>();

			foreach(var condition in objectives.typeWinningConditions)
			{
				int collected = System.Math.Min(roundStats.GetAmountCollected(condition.Key), condition.Value);
				list.Add(new ObjectiveProgress(collected, condition.Value, condition.Key));
			}

			foreach(var condition in objectives.colorWinningConditions)
			{
				int collected = System.Math.Min(roundStats.GetAmountCollected(condition.colors), condition.amount);
				list.Add(new ObjectiveProgress(collected, condition.amount, condition.colors, colors));
			}

			progress.value = list;
			objectiveProgressUpdated.Dispatch(list);
		}
	}
}
