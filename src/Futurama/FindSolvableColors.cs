using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Lists, per colour of the round, the cells whose items a rainbow or the colour collector can
	/// clear (items that are colour solving targets). A cover that prevents colour solving keeps its
	/// cell out, unless includeCovered is set. Every colour of the round gets a list, empty or not;
	/// the lists are List&lt;int&gt;.
	/// </summary>
	public class FindSolvableColors : Command
	{
		[Inject]
		public IDictionary<ColorId, IList<int>> colors { get; set;}

		[Inject]
		public bool includeCovered { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		public override void Execute()
		{
			foreach(var color in round.colorSpawnPercentages.Keys)
			{
				if(!colors.ContainsKey(color))
				{
					colors[color] = new List<int>();
				}
			}

			foreach(var index in board.allIndices)
			{
				var item = board.GetItemAt(LayerId.Items, index);
				if(!item.HasComponent(CId.ColorSolvingTarget) || !item.HasComponent(CId.ItemColor))
				{
					continue;
				}
				if(!includeCovered && itemHelper.StackContainsComponent(CId.PreventColorSolving, index))
				{
					continue;
				}

				var color = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if(!colors.ContainsKey(color))
				{
					colors[color] = new List<int>();
				}
				colors[color].Add(index);
			}
		}
	}
}
