using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Hits a cell's cover, item and field from the top down; the first of them that carries the
	/// stopping component shields the layers below. When hitNeighbors is set, the cell's neighbours
	/// that take neighbouring hits are hit too.
	/// </summary>
	public abstract class HitLayersTopDown : Command
	{
		private static readonly LayerId[] LAYERS_TOP_DOWN = { LayerId.Covers, LayerId.Items, LayerId.Fields };

		[Inject]
		public int index { get; set;}

		[Inject]
		public bool hitNeighbors { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public HitItemSignal hitItem { get; set;}

		[Inject]
		public HitNeighborsSignal hitNeighborsSignal { get; set;}

		/// <summary>
		/// The component id of the items that shield the layers below them.
		/// </summary>
		protected abstract int stoppingComponent { get; }

		public override void Execute()
		{
			foreach(var layerId in LAYERS_TOP_DOWN)
			{
				// Read before the hit: a removed item is replaced, and its replacement must not stop
				// the layers below.
				var item = board.GetItemAt(layerId, index);
				if(board.IsNullEntity(item))
				{
					continue;
				}

				bool stops = item.HasComponent(stoppingComponent);
				hitItem.Dispatch(item, false);
				if(stops)
				{
					break;
				}
			}

			if(hitNeighbors)
			{
				hitNeighborsSignal.Dispatch(new List<int> { index }, false, HitNeighbors.Mode.Combo);
			}
		}
	}
}
