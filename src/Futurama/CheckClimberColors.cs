using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// A climber at one of the given cells that would make a combo right away takes the first of
	/// the round's colours with which it makes none.
	/// </summary>
	public class CheckClimberColors : Command
	{
		[Inject]
		public List<int> indices { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		public override void Execute()
		{
			foreach(var index in indices)
			{
				var item = board.GetItemAt(LayerId.Items, index);
				if(!item.HasComponent(CId.Climbing) || !item.HasComponent(CId.ItemColor) || !MakesCombo(index))
				{
					continue;
				}

				var itemColor = item.GetComponent<ItemColor>(CId.ItemColor);
				foreach(var color in round.colorOrder)
				{
					itemColor.id = color;
					if(!MakesCombo(index))
					{
						break;
					}
				}
				item.EnsureComponent(CId.UpdateViewColor);
			}
		}

		private bool MakesCombo(int index)
		{
			var combos = new List<Combo>();
			findCombos.Execute(combos, new List<int> { index }, true);
			return combos.Count > 0;
		}
	}
}
