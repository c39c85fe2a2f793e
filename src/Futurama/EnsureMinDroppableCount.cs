/*
 * Spawns at most one droppable per run, and only when the level still needs one and none is on the
 * board; didSpawn reports whether it happened. A type is chosen from three drop types in shuffled
 * order. A shuffled droppable-spawning field is then chosen whose southern neighbour holds a
 * Normal or Dirt item. That item, and any cover with hitpoints on the cell, is removed without
 * spawning a replacement, and the cell is initialised as the droppable. The item counter is
 * adjusted for each removal and addition.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class EnsureMinDroppableCount : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public ReturnValue<bool> didSpawn { get; set; }

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public IRoundStats roundStats { get; set;}

		[Inject]
		public IObjectives objectives { get; set;}

		[Inject]
		public InitItemSignal initItem { get; set;}

		[Inject]
		public IItemCounter itemCounter{ get; set;}
	
		public override void Execute()
		{
			// Reset first so every early return reports false.
			didSpawn.value = false;
			var type = this.FindDroppableTypeToSpawn();

			if(type == ItemTypeId.None)
				return;

			// An existing droppable anywhere on the item layer stops the spawn, keeping at most
			// one at a time.
			var item = board.FindFirstItemWithComponent(LayerId.Items, CId.Droppable);

			if(item != null)
				return;
			
			var possibleSpawnIndices = board.FindItemIndicesWithComponent(LayerId.Fields, CId.DroppableSpawning);
			possibleSpawnIndices.Shuffle();

			// If no spawning field has a Normal or Dirt item to its south, nothing spawns and
			// didSpawn stays false.
			foreach (int i in possibleSpawnIndices)
			{
				var index = board.GetNeighborIndex(i, BoardNeighbors.SOUTH);
				var spawn = board.GetItemAt(LayerId.Items, index);
				var comp = spawn.GetComponent<ItemType>(CId.ItemType);

				if (comp.id == ItemTypeId.Normal || comp.id == ItemTypeId.Dirt)
				{
					this.SpawnDroppable(spawn, index, type);
					didSpawn.value = true;
					break;
				}

			}
		}

		private void SpawnDroppable(Entitas.Entity item, int index, ItemTypeId type)
		{
			removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options()
			{
				removeView = true,
				spawnItem = false
			});
				
			itemCounter.RemoveItem(item.GetComponent<ItemType>(CId.ItemType).id.ToString());
                    
			var cover = board.GetItemAt(LayerId.Covers, index);
			if(cover.HasComponent(CId.Hitpoints))
			{
				removeAndScoreItem.Dispatch(cover, new RemoveAndScoreItem.Options()
				{
					removeView = true,
					spawnItem = false
				});
				itemCounter.RemoveItem(cover.GetComponent<ItemType>(CId.ItemType).id.ToString());
			}
                    
			var newSpawn = board.GetItemAt(LayerId.Items, index);
			itemFactory.InitDroppingItem(newSpawn, index, type);
			
			itemCounter.AddItem(type.ToString());

		}

		private ItemTypeId FindDroppableTypeToSpawn()
		{
			ItemTypeId type = ItemTypeId.None;

			var possibleTypes = new List<ItemTypeId> () {ItemTypeId.Drop1, ItemTypeId.Drop2, ItemTypeId.Drop3};
			possibleTypes.Shuffle();


			// if there is ONE droppable is missing that's required to start -> only spawn that one
			bool noneMissing = true;
			// noneMissing turns false as soon as any drop type has a positive minimum. In that
			// case only such types qualify below; otherwise every type may.
			foreach (var possibleType in possibleTypes) {
				int minSpawnAmount = 0;
				level.itemMinSpawnAmount.TryGetValue (possibleType.ToString (), out minSpawnAmount);

				if (minSpawnAmount > 0) {
					noneMissing = false;
					break;
				}
			}

			foreach (var possibleType in possibleTypes) {
				int minSpawnAmount = 0;
				level.itemMinSpawnAmount.TryGetValue (possibleType.ToString (), out minSpawnAmount);

				// A type missing from the minimum map reads as 0, because TryGetValue sets the out
				// value to its default. It is picked only if the objectives list it and fewer than
				// required are collected: Drop2 with required 5 and collected 5 is skipped.
				if (minSpawnAmount > 0 || noneMissing) {
					// check if count is collected
					int requiredAmount = 0;
					if (objectives.typeWinningConditions.TryGetValue (possibleType, out requiredAmount) &&
						roundStats.GetAmountCollected (possibleType) < requiredAmount) {
						type = possibleType;
						break;
					}
				}

			}

			// None makes Execute return without spawning.
			return type;
		}
	}
}
