using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The Nibblonian eats its way into the target cell: every piece there that a Nibblonian eats
	/// is taken off the board and scored, and when that frees the cell's item slot the Nibblonian
	/// moves in, leaving an empty cell behind.
	/// </summary>
	public class EatItem : Command
	{
		private static readonly LayerId[] LAYERS_TOP_DOWN = { LayerId.Covers, LayerId.Items, LayerId.Fields };

		[Inject]
		public EatItemOptions options { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IEntityCache entityCache { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		[Inject]
		public MoveItemToSignal moveItemTo { get; set;}

		public override void Execute()
		{
			int target = options.targetIndex;
			foreach(var layerId in LAYERS_TOP_DOWN)
			{
				var item = board.GetItemAt(layerId, target);
				if(item.HasComponent(CId.EatableByNibblonian))
				{
					removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options()
					{
						removeView = true,
						spawnItem = false
					});
				}
			}

			if(!board.GetItemAt(LayerId.Items, target).HasComponent(CId.Empty))
			{
				return;
			}

			var nibblonian = options.nibblonian;
			int origin = nibblonian.GetComponent<BoardPosition>(CId.BoardPosition).index;
			nibblonian.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.MoveNibblonian });
			moveItemTo.Dispatch(new MoveItemData()
			{
				item = nibblonian,
				targetIndex = target,
				duration = options.duration
			});

			var empty = entityCache.CreateEntity();
			itemFactory.InitEmptyItem(empty, origin, LayerId.Items);
			board.SetItemAt(LayerId.Items, empty, origin);
		}
	}
}
