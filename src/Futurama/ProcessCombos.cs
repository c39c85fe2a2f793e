using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Resolves the combos found after a swap (isSwap) or a cascade: each combo is scored, all its
	/// cells are hit as a match hits them, and its neighbours take their neighbouring hits. A combo
	/// as long as a special's length (the round's special lengths, from the settings' combo
	/// lengths) leaves the longest such special on its center cell: after a swap the cell the
	/// player's item moved to, else the cell the combo was found from. A wheel next to a combo is
	/// hit with the combo's colour. Then the HandleItems phase runs whatever was set off.
	/// </summary>
	public class ProcessCombos : Command
	{
		private static readonly ItemTypeId[] SPECIALS = { ItemTypeId.Bullet, ItemTypeId.Bomb, ItemTypeId.Rainbow };

		[Inject]
		public IList<Combo> combos { get; set;}

		[Inject]
		public bool isSwap { get; set;}

		[Inject]
		public ICurrentMove move { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set;}

		[Inject]
		public ScoreComboSignal scoreCombo { get; set;}

		[Inject]
		public HitCollateralSignal hitCollateral { get; set;}

		[Inject]
		public HitNeighborsSignal hitNeighbors { get; set;}

		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set;}

		[Inject]
		public HitWheelSignal hitWheel { get; set;}

		public override void Execute()
		{
			foreach(var combo in combos)
			{
				scoreCombo.Dispatch(combo);
				HitWheels(combo);

				int center = GetCenter(combo);
				var special = GetSpecialType(combo.items.Count);
				if(board.GetItemAt(LayerId.Items, center).HasComponent(CId.PreventSuperGemCreation))
				{
					special = ItemTypeId.None;
				}

				foreach(var index in combo.items)
				{
					hitCollateral.Dispatch(index, false);
				}
				hitNeighbors.Dispatch(combo.items, false, HitNeighbors.Mode.Combo);

				if(special != ItemTypeId.None)
				{
					CreateSpecial(special, center);
				}
			}

			enterHandleItems.Dispatch();
		}

		/// <summary>
		/// Read before the combo's items are hit, while they still have their colour.
		/// </summary>
		private void HitWheels(Combo combo)
		{
			var color = board.GetItemAt(LayerId.Items, combo.items[0]).GetComponent<ItemColor>(CId.ItemColor).id;

			var wheels = new List<Entitas.Entity>();
			foreach(var index in combo.items)
			{
				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					var wheel = board.GetItemAt(LayerId.Items, neighbor);
					if(wheel.HasComponent(CId.Wheel) && !wheels.Contains(wheel))
					{
						wheels.Add(wheel);
						hitWheel.Dispatch(new HitWheelData() { item = wheel, color = color });
					}
				}
			}
		}

		private int GetCenter(Combo combo)
		{
			if(isSwap)
			{
				if(combo.items.Contains(move.target))
				{
					return move.target;
				}
				if(combo.items.Contains(move.origin))
				{
					return move.origin;
				}
			}
			return combo.items.Contains(combo.center) ? combo.center : combo.items[combo.items.Count / 2];
		}

		/// <summary>
		/// The special with the greatest length the combo reaches; None when it reaches none.
		/// </summary>
		private ItemTypeId GetSpecialType(int comboLength)
		{
			var special = ItemTypeId.None;
			int longest = 0;
			foreach(var type in SPECIALS)
			{
				int length = round.GetSpecialLength(type);
				if(length <= comboLength && length >= longest)
				{
					special = type;
					longest = length;
				}
			}
			return special;
		}

		/// <summary>
		/// The special takes the emptied center cell; a center whose item survived the hit (under a
		/// cage) gets none.
		/// </summary>
		private void CreateSpecial(ItemTypeId type, int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			if(!item.HasComponent(CId.Empty))
			{
				return;
			}

			switch(type)
			{
			case ItemTypeId.Bullet:
				itemFactory.InitBullet(item, index);
				lastRoundStatistics.bulletsCreated++;
				break;
			case ItemTypeId.Bomb:
				itemFactory.InitBomb(item, index);
				lastRoundStatistics.bombsCreated++;
				break;
			case ItemTypeId.Rainbow:
				itemFactory.InitRainbow(item, index);
				lastRoundStatistics.rainbowsCreated++;
				break;
			}

			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Merge });
		}
	}
}
