using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// One hit on one item. An item that activates on its first hit (a special, a cannon) is set off
	/// instead; the HandleItems phase then runs it. Any other hitable item loses a hitpoint, scores
	/// the hit, and is removed at zero. Items without hitpoints (gems' empty cells, drop items, a
	/// bomb already set off) take no hit. When hitNeighbors is set, the item's neighbours that are
	/// hit by neighbouring hits get one as well.
	/// </summary>
	public class HitItem : Command
	{
		[Inject]
		public Entity item { get; set;}

		[Inject]
		public bool hitNeighbors { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IItemCounter itemCounter { get; set;}

		[Inject]
		public IAudioService audioService { get; set;}

		[Inject]
		public ScoreItemHitsSignal scoreItemHits { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		[Inject]
		public HitNeighborsSignal hitNeighborsSignal { get; set;}

		public override void Execute()
		{
			if(board.IsNullEntity(item) || !item.HasComponent(CId.BoardPosition))
			{
				return;
			}

			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;

			if(item.HasComponent(CId.Activated))
			{
				// Set off already: the HandleItems phase runs it as it was set off.
			}
			else if(item.HasComponent(CId.ToActivateOnceOnHit))
			{
				item.PreventComponent(CId.ToActivateOnceOnHit);
				var activated = item.EnsureComponent<Activated>(CId.Activated);
				activated.fromIndex = index;
				activated.color = ColorId.None;
				AddEvent(ItemEventId.Triggered);
			}
			else if(itemHelper.IsHitable(item))
			{
				var hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
				hitpoints.amount -= 1;
				scoreItemHits.Dispatch(item);

				if(item.HasComponent(CId.PlaySoundAtLayerHit))
				{
					audioService.Play(item.GetComponent<PlaySound>(CId.PlaySoundAtLayerHit).audioId);
				}

				if(hitpoints.amount > 0)
				{
					var hitEvent = new ItemEvents.Event() { id = ItemEventId.HitpointsChanged };
					hitEvent.options["hitpoints"] = hitpoints.amount;
					item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(hitEvent);
				}
				else
				{
					Remove();
				}
			}

			if(hitNeighbors)
			{
				hitNeighborsSignal.Dispatch(new List<int> { index }, false, HitNeighbors.Mode.Combo);
			}
		}

		/// <summary>
		/// The item counter keeps keys per colour ("Key_2") and other counted items by type name.
		/// </summary>
		private void Remove()
		{
			var type = item.GetComponent<ItemType>(CId.ItemType).id;
			if(type == ItemTypeId.Key && item.HasComponent(CId.ItemColor))
			{
				itemCounter.RemoveItem(string.Format("{0}_{1}", ItemTypeId.Key, (int)item.GetComponent<ItemColor>(CId.ItemColor).id));
			}
			else
			{
				itemCounter.RemoveItem(type.ToString());
			}

			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options()
			{
				removeView = true,
				spawnItem = true
			});
		}

		private void AddEvent(ItemEventId id)
		{
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = id });
		}
	}
}
