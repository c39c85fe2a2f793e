using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Moves an item on screen from its origin cell (its own cell when none is given) to the
	/// target cell, over the given duration; the phase's rendering plays the move, after any move
	/// the item is still making. Unless told otherwise, the item also takes the target cell on the
	/// board, on its own layer.
	/// </summary>
	public class MoveItemTo : Command
	{
		[Inject]
		public MoveItemData data { get; set;}

		[Inject]
		public IBoard board { get; set;}

		public override void Execute()
		{
			var item = data.item;
			var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			int origin = data.originIndex >= 0 ? data.originIndex : position.index;

			Moving.Between(board, origin, data.targetIndex, data.duration > 0f ? data.duration : 0f).StartOn(item);

			if(data.updateBoardPosition)
			{
				board.SetItemAt(position.layerId, item, data.targetIndex);
			}
		}
	}
}
