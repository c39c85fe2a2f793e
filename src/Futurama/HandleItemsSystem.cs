using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The HandleItems phase: sets off the items marked Activated, one wave per frame, until none is
	/// left; items set off by a wave go in the next one. Then the Scoring phase follows.
	/// A bomb explodes around itself, a bullet shoots along the six directions until something
	/// blocks the shot, a bullet bomb shoots three cells wide, a bullet star shoots twice, a rainbow
	/// clears the colour it was swapped with (or the most common one), a double rainbow every
	/// colour, a rain bomb or rain bullet turns the items of a colour into bombs or bullets that go
	/// off in turn, a cannon or cannon gem shoots the way it points. An item that dissolves after
	/// its activation, and a double bomb (a companion's too), is removed afterwards.
	/// Two specials that were swapped with each other merge first into the combined special on the
	/// cell the player's item moved to, when the level allows it.
	/// </summary>
	public class HandleItemsSystem : PhaseSystem
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public ICurrentMove move { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set;}

		[Inject]
		public HitCollateralSignal hitCollateral { get; set;}

		[Inject]
		public HitAllLayersSignal hitAllLayers { get; set;}

		[Inject]
		public HitNeighborsSignal hitNeighbors { get; set;}

		[Inject]
		public HitAllItemsSignal hitAllItems { get; set;}

		[Inject]
		public SolveColorsSignal solveColors { get; set;}

		[Inject]
		public SpawnItemOnColorsSignal spawnItemOnColors { get; set;}

		[Inject]
		public RemoveAndScoreItemSignal removeAndScoreItem { get; set;}

		[Inject]
		public EnterScoringSignal enterScoring { get; set;}

		[Inject]
		public FindExplosionTargetsSignal findExplosionTargets { get; set;}

		[Inject]
		public FindShootingTargetsSignal findShootingTargets { get; set;}

		protected override void OnRendered()
		{
			var activated = new List<Entity>(entityCache.GetCollection(new int[] { CId.Activated }));
			if(activated.Count == 0)
			{
				Transition(enterScoring.Dispatch);
				return;
			}

			MergeSpecials(activated);

			foreach(var item in activated)
			{
				if(item.HasComponent(CId.Activated))
				{
					Activate(item);
				}
			}
		}

		private void Activate(Entity item)
		{
			var activated = item.GetComponent<Activated>(CId.Activated);
			item.PreventComponent(CId.Activated);
			if(!item.HasComponent(CId.BoardPosition))
			{
				return;
			}

			var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			int index = position.index;
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Activated });

			if(item.HasComponent(CId.Exploding))
			{
				Explode(item.GetComponent<Exploding>(CId.Exploding), index);
			}
			if(item.HasComponent(CId.BulletShooting))
			{
				Shoot(index, false);
			}
			if(item.HasComponent(CId.BombShooting))
			{
				Shoot(index, true);
			}
			if(item.HasComponent(CId.StarShooting))
			{
				Shoot(index, false);
				Shoot(index, false);
			}
			if(item.HasComponent(CId.CannonShooting))
			{
				ShootCannon(item.GetComponent<Rotating>(CId.Rotating).direction, index);
			}
			if(item.HasComponent(CId.ColorSolving))
			{
				ClearColor(activated.color);
			}
			if(item.HasComponent(CId.ColorSweeping))
			{
				hitAllItems.Dispatch(item);
			}
			if(item.HasComponent(CId.ColorExploding))
			{
				spawnItemOnColors.Dispatch(new ReturnValue<ColorId>() { value = activated.color }, ConfigItemType.BOMB, new List<int>(), index);
			}
			if(item.HasComponent(CId.ColorShooting))
			{
				spawnItemOnColors.Dispatch(new ReturnValue<ColorId>() { value = activated.color }, ConfigItemType.BULLET, new List<int>(), index);
			}

			if((item.HasComponent(CId.DissolveAfterActivation) || GetType(item) == ItemTypeId.DoubleBomb) && board.GetItemAt(position.layerId, index) == item)
			{
				removeAndScoreItem.Dispatch(item, new RemoveAndScoreItem.Options()
				{
					removeView = true,
					spawnItem = false
				});
			}
		}

		/// <summary>
		/// Hits every cell within the radius, as often as the explosion's amount, skipping cells that
		/// block explosions.
		/// </summary>
		private void Explode(Exploding exploding, int index)
		{
			int amount = exploding.amount > 1 ? exploding.amount : 1;
			var targets = new List<int>();
			findExplosionTargets.Dispatch(targets, new FindExplosionTargets.Arguments() { originIndex = index, radius = exploding.radius });
			foreach(var target in targets)
			{
				for(int i = 0; i < amount; i++)
				{
					if(exploding.destroyAllLayers)
					{
						hitAllLayers.Dispatch(target, false);
					}
					else
					{
						hitCollateral.Dispatch(target, false);
					}
				}
			}
		}

		/// <summary>
		/// A cannon shoots one way, the way it points; the cell that blocks the shot takes it too,
		/// so a shot at another cannon sets that one off.
		/// </summary>
		private void ShootCannon(int direction, int index)
		{
			var targets = new List<int>();
			findShootingTargets.Dispatch(targets, new FindShootingTargets.Arguments() { originIndex = index, direction = direction });
			foreach(var target in targets)
			{
				hitCollateral.Dispatch(target, false);
			}
		}

		/// <summary>
		/// Shoots from the cell in all six directions; a shot ends before the first cell that blocks
		/// shots. A wide shot also hits the cells next to its path.
		/// </summary>
		private void Shoot(int index, bool wide)
		{
			var targets = new List<int>();
			for(int direction = 0; direction < BoardNeighbors.COUNT; direction++)
			{
				int target = board.GetNeighborIndex(index, direction);
				while(target >= 0 && !itemHelper.IsBlockingShootingAndExplosion(target))
				{
					targets.Add(target);
					target = board.GetNeighborIndex(target, direction);
				}
			}

			if(wide)
			{
				var path = new List<int>(targets);
				foreach(var target in path)
				{
					foreach(var neighbor in board.GetNeighborIndices(target))
					{
						if(neighbor != index && !targets.Contains(neighbor) && !itemHelper.IsBlockingShootingAndExplosion(neighbor))
						{
							targets.Add(neighbor);
						}
					}
				}
			}

			foreach(var target in targets)
			{
				hitCollateral.Dispatch(target, false);
			}
		}

		private void ClearColor(ColorId color)
		{
			var colorToSolve = new ReturnValue<ColorId>() { value = color };
			var targets = new List<int>();
			solveColors.Dispatch(colorToSolve, targets);

			foreach(var target in targets)
			{
				hitCollateral.Dispatch(target, false);
			}
			hitNeighbors.Dispatch(targets, false, HitNeighbors.Mode.Rainbow);
		}

		/// <summary>
		/// Finds pairs of merging specials set off by swapping them with each other.
		/// </summary>
		private void MergeSpecials(List<Entity> activated)
		{
			if(!level.superMergingEnabled)
			{
				return;
			}

			foreach(var item in activated)
			{
				if(!item.HasComponent(CId.Activated) || !item.HasComponent(CId.AutoMerging) || !item.HasComponent(CId.BoardPosition))
				{
					continue;
				}

				int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
				int otherIndex = item.GetComponent<Activated>(CId.Activated).fromIndex;
				if(otherIndex < 0 || otherIndex >= board.count || otherIndex == index)
				{
					continue;
				}

				var other = board.GetItemAt(LayerId.Items, otherIndex);
				if(board.GetItemAt(LayerId.Items, index) != item || !other.HasComponent(CId.Activated) || !other.HasComponent(CId.AutoMerging)
					|| other.GetComponent<Activated>(CId.Activated).fromIndex != index)
				{
					continue;
				}

				if(itemHelper.StackContainsComponent(CId.PreventAutoMerging, index) || itemHelper.StackContainsComponent(CId.PreventAutoMerging, otherIndex))
				{
					continue;
				}

				var merged = GetMergedType(GetType(item), GetType(other));
				if(merged == ItemTypeId.None)
				{
					continue;
				}

				int mergeIndex = otherIndex == move.target ? otherIndex : index;
				var keep = mergeIndex == index ? item : other;
				var gone = mergeIndex == index ? other : item;

				gone.PreventComponent(CId.Activated);
				removeAndScoreItem.Dispatch(gone, new RemoveAndScoreItem.Options()
				{
					removeView = true,
					spawnItem = false
				});

				InitMerged(merged, keep, mergeIndex);
				var activatedMerged = keep.EnsureComponent<Activated>(CId.Activated);
				activatedMerged.fromIndex = mergeIndex;
				activatedMerged.color = ColorId.None;
				keep.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Merge });
				lastRoundStatistics.supersMerged++;
			}
		}

		private static ItemTypeId GetType(Entity item)
		{
			return item.GetComponent<ItemType>(CId.ItemType).id;
		}

		private static ItemTypeId GetMergedType(ItemTypeId a, ItemTypeId b)
		{
			if(a == b)
			{
				switch(a)
				{
				case ItemTypeId.Bomb:
					return ItemTypeId.DoubleBomb;
				case ItemTypeId.Bullet:
					return ItemTypeId.BulletStar;
				case ItemTypeId.Rainbow:
					return ItemTypeId.DoubleRainbow;
				}
				return ItemTypeId.None;
			}

			if(IsPair(a, b, ItemTypeId.Bomb, ItemTypeId.Bullet))
			{
				return ItemTypeId.BulletBomb;
			}
			if(IsPair(a, b, ItemTypeId.Bomb, ItemTypeId.Rainbow))
			{
				return ItemTypeId.RainBomb;
			}
			if(IsPair(a, b, ItemTypeId.Bullet, ItemTypeId.Rainbow))
			{
				return ItemTypeId.RainBullet;
			}
			return ItemTypeId.None;
		}

		private static bool IsPair(ItemTypeId a, ItemTypeId b, ItemTypeId first, ItemTypeId second)
		{
			return (a == first && b == second) || (a == second && b == first);
		}

		private void InitMerged(ItemTypeId type, Entity item, int index)
		{
			switch(type)
			{
			case ItemTypeId.DoubleBomb:
				itemFactory.InitDoubleBomb(item, index);
				break;
			case ItemTypeId.BulletStar:
				itemFactory.InitBulletStar(item, index);
				break;
			case ItemTypeId.DoubleRainbow:
				itemFactory.InitDoubleRainbow(item, index);
				break;
			case ItemTypeId.BulletBomb:
				itemFactory.InitBulletBomb(item, index);
				break;
			case ItemTypeId.RainBomb:
				itemFactory.InitRainBomb(item, index);
				break;
			case ItemTypeId.RainBullet:
				itemFactory.InitRainBullet(item, index);
				break;
			}
		}
	}
}
