using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gives the board view a touch collider on every visible cell, at the cell's screen position,
	/// so drags and taps report the cell index.
	/// </summary>
	public class AddTouches : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public AddTouchColliderSignal addTouchCollider { get; set;}

		public override void Execute()
		{
			foreach(var index in board.allIndices)
			{
				if(board.IsInvisible(index))
				{
					continue;
				}
				var position = board.GetScreenPos(index);
				addTouchCollider.Dispatch(position.x, position.y, index);
			}
		}
	}
}
