using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The viral items spread before the next move, as CheckForViralSpreading decided: one item
	/// next to a viral item or factory, picked at random among those that can be infected and are
	/// not shielded from the spread, becomes a viral item. Then the next move is prepared again.
	/// </summary>
	public class HandleViralSpreading : Command
	{
		[Inject]
		public IViralSpread viralSpread { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IItemCounter itemCounter { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set;}

		public override void Execute()
		{
			viralSpread.isSpreading = false;

			var targets = new List<int>();
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Items, CId.Viral))
			{
				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					if(!targets.Contains(neighbor) && CanInfect(neighbor))
					{
						targets.Add(neighbor);
					}
				}
			}

			if(targets.Count > 0)
			{
				Infect(targets[SeededRandom.NextInt(targets.Count)]);
			}

			prepareNextMove.Dispatch();
		}

		private bool CanInfect(int index)
		{
			return board.GetItemAt(LayerId.Items, index).HasComponent(CId.Infectable)
				&& !itemHelper.StackContainsComponent(CId.PreventViralSpread, index);
		}

		/// <summary>
		/// The infected item is no longer counted as what it was.
		/// </summary>
		private void Infect(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			itemCounter.RemoveItem(item.GetComponent<ItemType>(CId.ItemType).id.ToString());
			itemFactory.InitViralItem(item, index);
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Appear });
		}
	}
}
