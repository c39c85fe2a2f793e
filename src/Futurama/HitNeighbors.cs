using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Hits the items next to the given cells that take hits from their neighbours (dirt, layered
	/// items, viral items, creator fields, marmalade). In each neighbouring cell the hit goes down
	/// from the cover and stops at the first item that stops hits; a cell that prevents neighbour
	/// hits, or that is one of the given cells, is left alone. hitNeighbors is passed on to each
	/// hit.
	/// </summary>
	public class HitNeighbors : Command
	{
		/// <summary>
		/// Combo: the given cells are one group, and each neighbour of the group is hit once.
		/// Rainbow: the given cells are apart (the cells a rainbow cleared), and each of them hits its
		/// neighbours, so a cell next to two of them is hit twice.
		/// </summary>
		public enum Mode
		{
			Combo,
			Rainbow
		}

		private static readonly LayerId[] LAYERS_TOP_DOWN = { LayerId.Covers, LayerId.Items, LayerId.Fields };

		[Inject]
		public IList<int> indices { get; set;}

		[Inject]
		public bool hitNeighbors { get; set;}

		[Inject]
		public Mode mode { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public HitItemSignal hitItem { get; set;}

		public override void Execute()
		{
			var given = new HashSet<int>(indices);
			var targets = new List<int>();
			var once = new HashSet<int>();

			foreach(var index in indices)
			{
				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					if(given.Contains(neighbor))
					{
						continue;
					}
					if(mode == Mode.Combo && !once.Add(neighbor))
					{
						continue;
					}
					targets.Add(neighbor);
				}
			}

			foreach(var target in targets)
			{
				HitCell(target);
			}
		}

		private void HitCell(int index)
		{
			if(itemHelper.StackContainsComponent(CId.PreventNeighborHit, index))
			{
				return;
			}

			foreach(var layerId in LAYERS_TOP_DOWN)
			{
				var item = board.GetItemAt(layerId, index);
				if(board.IsNullEntity(item))
				{
					continue;
				}

				bool stops = item.HasComponent(CId.HitStopping);
				if(item.HasComponent(CId.HittableByNeighbor))
				{
					hitItem.Dispatch(item, hitNeighbors);
				}
				if(stops)
				{
					return;
				}
			}
		}
	}
}
