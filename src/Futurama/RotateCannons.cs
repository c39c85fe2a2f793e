using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Before each move the rotating cannons and cannon gems on the board turn one direction
	/// clockwise. Each turns once per swap: turning uses up its ToRotate, which the swap gives
	/// back. A fixed cannon, or one under a cover that prevents rotation, keeps its direction.
	/// </summary>
	public class RotateCannons : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		public override void Execute()
		{
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Items, CId.ToRotate))
			{
				var item = board.GetItemAt(LayerId.Items, index);
				item.PreventComponent(CId.ToRotate);

				var rotating = item.GetComponent<Rotating>(CId.Rotating);
				if(!rotating.isRotating || itemHelper.StackContainsComponent(CId.PreventRotation, index))
				{
					continue;
				}

				rotating.direction = (rotating.direction + 1) % BoardNeighbors.COUNT;
				var rotateEvent = new ItemEvents.Event() { id = ItemEventId.Rotate };
				rotateEvent.options["direction"] = rotating.direction;
				item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(rotateEvent);
			}
		}
	}
}
