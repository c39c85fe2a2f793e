using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Hits every layer of a cell, as a bomb that destroys all layers does: the cover, the item and
	/// the field are hit from the top down, even through items that stop ordinary hits. Only an item
	/// that stops destruction (an empty cell) shields the layers below. When hitNeighbors is set,
	/// the cell's neighbours that take neighbouring hits are hit too.
	/// </summary>
	public class HitAllLayers : Command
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
				var item = board.GetItemAt(layerId, index);
				if(board.IsNullEntity(item))
				{
					continue;
				}

				bool stops = item.HasComponent(CId.DestroyStopping);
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
