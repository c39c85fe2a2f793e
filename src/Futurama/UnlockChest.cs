using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// A key of the colour was collected at the cell: the nearest chest of that colour loses a
	/// hitpoint, once the key has arrived after the delay, and opens at none: it is taken off the
	/// board and scored, and the item it locked is free. A key without a chest of its colour left
	/// opens nothing.
	/// </summary>
	public class UnlockChest : Command
	{
		[Inject]
		public ColorId color { get; set;}

		[Inject]
		public int index { get; set;}

		[Inject]
		public float delay { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IChests chests { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		public override void Execute()
		{
			var chest = FindNearestChest();
			if(chest == null)
			{
				return;
			}

			var hitpoints = chest.GetComponent<Hitpoints>(CId.Hitpoints);
			hitpoints.amount -= 1;
			chests.chestHitpointsOnTheBoard[color] -= 1;

			if(hitpoints.amount > 0)
			{
				var hitEvent = new ItemEvents.Event() { id = ItemEventId.HitpointsChanged, delay = delay };
				hitEvent.options["hitpoints"] = hitpoints.amount;
				chest.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(hitEvent);
				return;
			}

			var baseDelay = chest.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
			baseDelay.delay = System.Math.Max(baseDelay.delay, delay);
			removeAndScoreItem.Dispatch(chest, new RemoveAndScoreItem.Options()
			{
				removeView = true,
				spawnItem = false
			});
		}

		private Entity FindNearestChest()
		{
			chests.Init(board);
			int hitpoints;
			if(!chests.chestHitpointsOnTheBoard.TryGetValue(color, out hitpoints) || hitpoints <= 0)
			{
				return null;
			}

			Entity nearest = null;
			float nearestDistance = float.MaxValue;
			foreach(var chestIndex in board.FindItemIndicesWithComponent(LayerId.Covers, CId.Unlockable))
			{
				var chest = board.GetItemAt(LayerId.Covers, chestIndex);
				if(chest.GetComponent<ItemColor>(CId.ItemColor).id != color || chest.GetComponent<Hitpoints>(CId.Hitpoints).amount <= 0)
				{
					continue;
				}
				float distance = board.GetDistance(index, chestIndex);
				if(distance < nearestDistance)
				{
					nearest = chest;
					nearestDistance = distance;
				}
			}
			return nearest;
		}
	}
}
