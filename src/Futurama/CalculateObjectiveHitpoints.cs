using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Adds up the hitpoints of the objective items left on the board: what the player still has
	/// to hit to fulfil the item objectives. An objective item without hitpoints counts 1.
	/// </summary>
	public class CalculateObjectiveHitpoints : Command
	{
		[Inject]
		public ReturnValue<int> objectiveHitpoints { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		public override void Execute()
		{
			int total = 0;
			itemHelper.IterateOverAllBoardItems((index, item) => {
				if (item.HasComponent(CId.ItemType) && objectives.IsObjective(item.GetComponent<ItemType>(CId.ItemType).id))
				{
					total += item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 1;
				}
			});
			objectiveHitpoints.value = total;
		}
	}
}
