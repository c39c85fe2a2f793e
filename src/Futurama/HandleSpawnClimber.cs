using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// After a move that leaves the round going, the climber spawners may turn the plain gem on
	/// their cell into a climber of a new colour. The level's item spawn settings for "Climber"
	/// say how: below the minimum amount on the board a spawner always spawns, otherwise with the
	/// spawn percentage as its chance, and never beyond the maximum amount. The new climbers'
	/// colours are then checked.
	/// </summary>
	public class HandleSpawnClimber : Command
	{
		private static readonly string CLIMBER = ItemTypeId.Climber.ToString();

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IItemCounter itemCounter { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public CheckClimberColorsSignal checkClimberColors { get; set;}

		public override void Execute()
		{
			int minAmount = GetSetting(level.itemMinSpawnAmount, 0);
			int maxAmount = GetSetting(level.itemMaxSpawnAmount, int.MaxValue);
			int percentage = GetSetting(level.itemSpawnPercentages, 0);

			var spawned = new List<int>();
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Covers, CId.ClimberSpawning))
			{
				int amount = itemCounter[CLIMBER];
				if(amount >= maxAmount)
				{
					break;
				}
				if(!CanSpawnAt(index) || (amount >= minAmount && SeededRandom.NextInt(100) >= percentage))
				{
					continue;
				}

				var item = board.GetItemAt(LayerId.Items, index);
				// The factory counts the new climber.
				itemFactory.InitClimber(item, index, round.GetRandomColor());
				item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = ItemEventId.Appear });
				spawned.Add(index);
			}

			if(spawned.Count > 0)
			{
				checkClimberColors.Dispatch(spawned);
			}
		}

		/// <summary>
		/// Only a plain gem turns into a climber; specials are avoided.
		/// </summary>
		private bool CanSpawnAt(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			return item.HasComponent(CId.ItemType) && item.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal
				&& !itemHelper.StackContainsComponent(CId.AvoidedBySpawningClimber, index)
				&& !itemHelper.StackContainsComponent(CId.PreventSpawningClimber, index);
		}

		private static int GetSetting(IDictionary<string, int> settings, int defaultValue)
		{
			int value;
			return settings.TryGetValue(CLIMBER, out value) ? value : defaultValue;
		}
	}
}
