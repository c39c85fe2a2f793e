using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Hits a cell as a match, a shot or a plain explosion does: the cover, the item and the field
	/// are hit from the top down, and the first of them that stops hits (a cage, dirt, an empty
	/// cell) shields the layers below. When hitNeighbors is set, the cell's neighbours that take
	/// neighbouring hits are hit too.
	/// </summary>
	public class HitCollateral : Command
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

				bool stops = item.HasComponent(CId.HitStopping);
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
