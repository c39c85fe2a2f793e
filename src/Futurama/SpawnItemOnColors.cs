using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The rain specials: the colour is solved as for a rainbow (SolveColors), and each of its items
	/// becomes the given special (ConfigItemType.BOMB or BULLET), set off at once as if swapped from
	/// fromIndex. A cell under a cover that prevents rain spawning keeps its item. indices ends up
	/// with the cells that got a special.
	/// </summary>
	public class SpawnItemOnColors : Command
	{
		[Inject]
		public ReturnValue<ColorId> color { get; set;}

		[Inject]
		public string itemType { get; set;}

		[Inject]
		public List<int> indices { get; set;}

		[Inject]
		public int fromIndex { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public SolveColorsSignal solveColors { get; set;}

		public override void Execute()
		{
			var cells = new List<int>();
			solveColors.Dispatch(color, cells);

			foreach(var index in cells)
			{
				if(itemHelper.StackContainsComponent(CId.PreventRainSpawning, index))
				{
					continue;
				}

				Entity item = board.GetItemAt(LayerId.Items, index);
				switch(itemType)
				{
				case ConfigItemType.BOMB:
					itemFactory.InitBomb(item, index);
					break;
				case ConfigItemType.BULLET:
					itemFactory.InitBullet(item, index);
					break;
				default:
					continue;
				}

				var activated = item.EnsureComponent<Activated>(CId.Activated);
				activated.fromIndex = fromIndex;
				activated.color = color.value;
				indices.Add(index);
			}
		}
	}
}
