/*
 * Builds the item that a removed item leaves behind, in place of the injected entity at the given
 * cell. PickSpawningItem makes a weighted pick from the level's spawning set. Execute resets the
 * entity and builds it according to the picked entry's config type. For a cover type, SpawnCover
 * puts the cover on the covers layer above a new gem. When nothing is picked, the entity is left
 * untouched and no Appear event is added.
 */
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// What an item that spawns on removal (a question gem) leaves behind: one item of the level's
	/// spawning set, picked by its probability, built into the cell's placeholder. A cover of the
	/// set (cage, spider cage, marmalade) comes on a new gem. Without a spawning set the cell stays
	/// empty for the refill.
	/// </summary>
	public class SpawnItem : Command
	{
		[Inject]
		public int index { get; set;}

		[Inject]
		public Entity item { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IEntityCache entityCache { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		public override void Execute()
		{
			var spawningItem = PickSpawningItem();
			if(spawningItem == null)
			{
				return;
			}

			// A hitpoints value of zero or less becomes 1, so layered items and covers start with
			// at least one layer.
			int hitpoints = spawningItem.hitpoints > 0 ? spawningItem.hitpoints : 1;
			// Some builders add to the entity without clearing it first.
			itemFactory.Reset(item);

			switch(spawningItem.configItemType)
			{
			case ConfigItemType.BULLET: itemFactory.InitBullet(item, index); break;
			case ConfigItemType.BOMB: itemFactory.InitBomb(item, index); break;
			case ConfigItemType.RAINBOW: itemFactory.InitRainbow(item, index); break;
			case ConfigItemType.BULLET_STAR: itemFactory.InitBulletStar(item, index); break;
			case ConfigItemType.BULLET_BOMB: itemFactory.InitBulletBomb(item, index); break;
			case ConfigItemType.DOUBLE_BOMB: itemFactory.InitDoubleBomb(item, index); break;
			case ConfigItemType.RAIN_BOMB: itemFactory.InitRainBomb(item, index); break;
			case ConfigItemType.RAIN_BULLET: itemFactory.InitRainBullet(item, index); break;
			case ConfigItemType.DOUBLE_RAINBOW: itemFactory.InitDoubleRainbow(item, index); break;
			case ConfigItemType.LAYERED: itemFactory.InitLayeredItem(item, index, false, hitpoints); break;
			case ConfigItemType.IRON_WALL: itemFactory.InitIronWall(item, index, false, hitpoints); break;
			case ConfigItemType.VIRAL: itemFactory.InitViralItem(item, index, false, hitpoints); break;
			case ConfigItemType.DIRT: itemFactory.InitDirtGem(item, index, false, hitpoints); break;
			// Colours come from round.GetRandomColor, which skips excluded colours and returns
			// Random when no colour is left.
			case ConfigItemType.CLIMBER: itemFactory.InitClimber(item, index, round.GetRandomColor()); break;
			// The cannon starts facing a random direction from 0 to BoardNeighbors.COUNT - 1.
			case ConfigItemType.CANNON_GEM: itemFactory.InitCannonGem(item, index, round.GetRandomColor(), SeededRandom.NextInt(BoardNeighbors.COUNT)); break;
			case ConfigItemType.DROPPING_1: itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop1); break;
			case ConfigItemType.DROPPING_2: itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop2); break;
			case ConfigItemType.DROPPING_3: itemFactory.InitDroppingItem(item, index, ItemTypeId.Drop3); break;
			case ConfigItemType.ATTACK_DRONE: itemFactory.InitAttackDrone(item, index); break;
			case ConfigItemType.KEY: itemFactory.InitKeyItem(item, index, round.GetRandomColor()); break;
			// The covers: the cage symbol on the covers layer, "~" a cage with a spider, "m" marmalade.
			case "#":
			case "~":
			case "m":
				itemFactory.InitNormalGem(item, index, round.GetRandomColor());
				SpawnCover(spawningItem.configItemType, hitpoints);
				break;
			// A config type not matched above becomes an empty item on the items layer.
			default:
				itemFactory.InitEmptyItem(item, index, LayerId.Items);
				break;
			}

			// Every built item gets the Appear event, including an empty one.
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Appear });
		}

		private SpawningItem PickSpawningItem()
		{
			if(level.spawningSet == null || level.spawningSet.Count == 0)
			{
				return null;
			}

			// An entry wins with a chance of its probability out of the total. With probabilities
			// 30 and 70, the total is 100. A pick of 45 fails the first entry (45 ≥ 30), drops to
			// 15 and returns the second (15 < 70). An entry with probability 0 is never returned.
			int total = 0;
			foreach(var spawningItem in level.spawningSet)
			{
				total += spawningItem.probability;
			}
			// A set whose probabilities sum to zero or less spawns nothing, like a missing set.
			if(total <= 0)
			{
				return null;
			}

			int pick = SeededRandom.NextInt(total);
			foreach(var spawningItem in level.spawningSet)
			{
				if(pick < spawningItem.probability)
				{
					return spawningItem;
				}
				pick -= spawningItem.probability;
			}
			return null;
		}

		private void SpawnCover(string type, int hitpoints)
		{
			// A cover already at the cell is rebuilt in place. Only an empty covers cell gets a
			// new entity from the cache.
			var cover = board.GetItemAt(LayerId.Covers, index);
			if(board.IsNullEntity(cover))
			{
				cover = entityCache.CreateEntity();
			}

			if(type == "m")
			{
				itemFactory.InitMarmaladeCover(cover, index, false, hitpoints);
			}
			else
			{
				// "~" passes "~" on to the cage builder, and "#" passes an empty string.
				itemFactory.InitCagedCover(cover, index, false, hitpoints, type == "~" ? "~" : "");
			}
			board.SetItemAt(LayerId.Covers, cover, index);
		}
	}
}
