using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Once per move, after the conveyors, the warp fields act: warp fields of one colour belong
	/// together, and the items standing on them move on, each to the next field of its colour in
	/// board order, the last to the first. Only items that could be swapped warp; a field whose
	/// item is held in place or cannot be moved is left out. The fields light up, and each item
	/// warps out of its field and into the next. isWarping tells whether an item warped.
	/// </summary>
	public class HandleWarpField : Command
	{
		[Inject]
		public ReturnValue<bool> isWarping { get; set;}

		[Inject]
		public IWarpField warpField { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		public override void Execute()
		{
			if(!warpField.shouldWarp)
			{
				return;
			}
			warpField.shouldWarp = false;

			var fieldsByColor = new Dictionary<ColorId, List<int>>();
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Fields, CId.Warp))
			{
				if(!itemHelper.IsSwappable(index))
				{
					continue;
				}
				var color = board.GetItemAt(LayerId.Fields, index).GetComponent<ItemColor>(CId.ItemColor).id;
				List<int> fields;
				if(!fieldsByColor.TryGetValue(color, out fields))
				{
					fields = new List<int>();
					fieldsByColor[color] = fields;
				}
				fields.Add(index);
			}

			foreach(var fields in fieldsByColor.Values)
			{
				if(fields.Count > 1)
				{
					Warp(fields);
				}
			}
		}

		private void Warp(List<int> fields)
		{
			var items = new List<Entity>();
			foreach(var index in fields)
			{
				items.Add(board.GetItemAt(LayerId.Items, index));
				AddEvent(board.GetItemAt(LayerId.Fields, index), ItemEventId.WarpActivated, 0f);
			}

			for(int i = 0; i < items.Count; i++)
			{
				var item = items[i];
				int target = fields[(i + 1) % fields.Count];
				board.SetItemAt(LayerId.Items, item, target);

				var screenPosition = item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
				var position = board.GetScreenPos(target);
				screenPosition.x = position.x;
				screenPosition.y = position.y;
				item.EnsureComponent(CId.UpdateScreenPosition);

				AddEvent(item, ItemEventId.WarpOut, 0f);
				// The item comes out of its new field once the field has played its warp.
				AddEvent(item, ItemEventId.WarpIn, WarpFieldView.ACTIVATED_ANIMATION_DURATION);
			}
			isWarping.value = true;
		}

		private static void AddEvent(Entity item, ItemEventId id, float delay)
		{
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = id, delay = delay });
		}
	}
}
