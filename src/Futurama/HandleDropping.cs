using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The drop items: each one standing on an exit field leaves the board and counts as collected
	/// (its view flies out, so it is not dissolved). Then, once per move (IDropping.shouldSpawn,
	/// turned on again when input opens), EnsureMinDroppableCount puts a new drop on the board if
	/// an objective still needs one; the new drop is added to spawnedGems.
	/// </summary>
	public class HandleDropping : Command
	{
		[Inject]
		public IList<Entity> spawnedGems { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IDropping dropping { get; set;}

		[Inject]
		public IItemCounter itemCounter { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public IAudioService audioService { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		[Inject]
		public EnsureMinDroppableCountSignal ensureMinDroppableCount { get; set;}

		public override void Execute()
		{
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Items, CId.Droppable))
			{
				if(!board.GetItemAt(LayerId.Fields, index).HasComponent(CId.Exit))
				{
					continue;
				}
				Exit(board.GetItemAt(LayerId.Items, index));
			}

			if(dropping.shouldSpawn)
			{
				var didSpawn = new ReturnValue<bool>();
				ensureMinDroppableCount.Dispatch(didSpawn);
				if(didSpawn.value)
				{
					dropping.shouldSpawn = false;
					spawnedGems.Add(board.FindFirstItemWithComponent(LayerId.Items, CId.Droppable));
				}
			}
		}

		private void Exit(Entity item)
		{
			if(item.HasComponent(CId.PlaySoundAtDroppableExit))
			{
				audioService.Play(item.GetComponent<PlaySound>(CId.PlaySoundAtDroppableExit).audioId);
			}

			var removeEvent = new ItemEvents.Event() { id = ItemEventId.Remove };
			removeEvent.options["duration"] = settings.view.droppableRemoveDuration;
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(removeEvent);

			itemCounter.RemoveItem(item.GetComponent<ItemType>(CId.ItemType).id.ToString());
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options()
			{
				removeView = false,
				spawnItem = false
			});
		}
	}
}
