using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Builds the entities of one board cell from the level: the field, the item, the cover and
	/// the tutorial mark, each from the symbol of its layer's "types" matrix. Fields, covers and
	/// tutorial marks go through the factory's own symbol tables; the items layer is decoded with
	/// ConfigItemType.ToItemTypeId. A symbol no table knows leaves its entity as it is, as the
	/// factory does for unknown field and cover codes.
	/// </summary>
	public class InitBoardItemStack : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public IDictionary<LayerId, Entity> stack { get; set; }

		[Inject]
		public bool animate { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public ILayerMap layerMap { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		public override void Execute()
		{
			itemFactory.InitField(stack[LayerId.Fields], GetFromLevel(LayerId.Fields, ConfigLayerId.TYPES), index, true);
			InitItem(stack[LayerId.Items], GetFromLevel(LayerId.Items, ConfigLayerId.TYPES));
			itemFactory.InitCover(stack[LayerId.Covers], GetFromLevel(LayerId.Covers, ConfigLayerId.TYPES), index, true);
			itemFactory.InitTutorial(stack[LayerId.Tutorial], GetFromLevel(LayerId.Tutorial, ConfigLayerId.TYPES), index);

			if (animate)
			{
				// Every piece with a view plays its initial animation.
				foreach (Entity item in stack.Values)
				{
					if (item.HasComponent(CId.ViewComponent))
					{
						ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
						ItemEvents.Event initial = new ItemEvents.Event
						{
							id = ItemEventId.Initial
						};
						itemEvents.events.Add(initial);
					}
				}
			}
		}

		private void InitItem(Entity item, string symbol)
		{
			ItemTypeId typeId;
			if (!ConfigItemType.ToItemTypeId.TryGetValue(symbol, out typeId))
			{
				return;
			}

			switch (typeId)
			{
			case ItemTypeId.Normal:
				// "?" is a gem of random colour whatever its colour cell says.
				itemFactory.InitNormalGem(item, index, symbol == ConfigItemType.RANDOM_COLOR ? ColorId.Random : GetColor());
				break;
			case ItemTypeId.Blocking:
				if (symbol == ConfigItemType.IRON_BLOCKER)
				{
					itemFactory.InitIronBlockingGem(item, index);
				}
				else
				{
					itemFactory.InitBlockingGem(item, index);
				}
				break;
			case ItemTypeId.Glue:
				itemFactory.InitGlue(item, index);
				break;
			case ItemTypeId.Layered:
				itemFactory.InitLayeredItem(item, index, true);
				break;
			case ItemTypeId.IronWall:
				itemFactory.InitIronWall(item, index, true);
				break;
			case ItemTypeId.Dirt:
				itemFactory.InitDirtGem(item, index, true);
				break;
			case ItemTypeId.Window:
				if (symbol == ConfigItemType.INVISIBLE_WINDOW)
				{
					itemFactory.InitInvisibleWindowGem(item, index);
				}
				else
				{
					itemFactory.InitWindowGem(item, index);
				}
				break;
			case ItemTypeId.Empty:
				itemFactory.InitEmptyItem(item, index, LayerId.Items);
				break;
			case ItemTypeId.Bomb:
				itemFactory.InitBomb(item, index);
				break;
			case ItemTypeId.DoubleBomb:
				itemFactory.InitDoubleBomb(item, index);
				break;
			case ItemTypeId.Rainbow:
				itemFactory.InitRainbow(item, index);
				break;
			case ItemTypeId.DoubleRainbow:
				itemFactory.InitDoubleRainbow(item, index);
				break;
			case ItemTypeId.Bullet:
				itemFactory.InitBullet(item, index);
				break;
			case ItemTypeId.BulletStar:
				itemFactory.InitBulletStar(item, index);
				break;
			case ItemTypeId.Viral:
				itemFactory.InitViralItem(item, index, true);
				break;
			case ItemTypeId.ViralFactory:
				itemFactory.InitViralFactoryItem(item, index);
				break;
			case ItemTypeId.RainBullet:
				itemFactory.InitRainBullet(item, index);
				break;
			case ItemTypeId.RainBomb:
				itemFactory.InitRainBomb(item, index);
				break;
			case ItemTypeId.BulletBomb:
				itemFactory.InitBulletBomb(item, index);
				break;
			case ItemTypeId.Drop1:
			case ItemTypeId.Drop2:
			case ItemTypeId.Drop3:
				itemFactory.InitDroppingItem(item, index, typeId);
				break;
			case ItemTypeId.Climber:
				itemFactory.InitClimber(item, index, GetColor());
				break;
			case ItemTypeId.Cannon:
				// "C" rotates, "K" stays fixed.
				itemFactory.InitCannon(item, index, symbol == ConfigItemType.CANNON);
				break;
			case ItemTypeId.CannonGem:
				itemFactory.InitCannonGem(item, index, GetColor(), GetDirection());
				break;
			case ItemTypeId.Wheel:
				itemFactory.InitWheel(item, index, true);
				break;
			case ItemTypeId.Snake:
				itemFactory.InitSnake(item, index);
				break;
			case ItemTypeId.Question:
				itemFactory.InitQuestionGem(item, index, GetColor());
				break;
			case ItemTypeId.Key:
				itemFactory.InitKeyItem(item, index, GetColor());
				break;
			case ItemTypeId.AttackDrone:
				itemFactory.InitAttackDrone(item, index);
				break;
			case ItemTypeId.Converter:
				itemFactory.InitConverter(item, index);
				break;
			case ItemTypeId.ConveyorBlocker:
				itemFactory.InitConveyorBlocker(item, index);
				break;
			}
		}

		/// <summary>
		/// The cell of the given layer and matrix. Level rows are board rows shifted by the
		/// board's scroll offset.
		/// </summary>
		private string GetFromLevel(LayerId layerId, string typeId)
		{
			return level.GetFromLayer(layerMap.Get(layerId), typeId, board.GetGridX(index), board.GetGridY(index) + board.scrollOffset);
		}

		/// <summary>
		/// The items layer's colour: "?" is Random, a digit names ColorN.
		/// </summary>
		private ColorId GetColor()
		{
			string code = GetFromLevel(LayerId.Items, ConfigLayerId.COLORS);
			return code == ConfigItemType.RANDOM_COLOR ? ColorId.Random : colors.GetColorId("Color" + code);
		}

		/// <summary>
		/// The items layer's options cell as a direction; "?" or no number gives 7, which the
		/// factory turns into a random direction.
		/// </summary>
		private int GetDirection()
		{
			int direction;
			return int.TryParse(GetFromLevel(LayerId.Items, ConfigLayerId.OPTIONS), out direction) ? direction : 7;
		}
	}
}
