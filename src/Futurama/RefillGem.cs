using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Turns a placeholder on the board into a new gem of a random colour of the round (by the
	/// round's colour spawn percentages), at the placeholder's cell.
	/// </summary>
	public class RefillGem : Command
	{
		[Inject]
		public Entity item { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		public override void Execute()
		{
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			itemFactory.InitNormalGem(item, index, round.GetRandomColor());
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Spawning });
		}
	}
}
