using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Finds the combos that start at the given cells. A combo is a connected group of items of one
	/// colour on the items layer, at least round.comboMinLength long; the board is hexagonal, so
	/// the group may take any shape. Cells under a match-blocking cover and items without a real
	/// colour (None, Random) never match. Each combo's center is the given cell it was found from.
	/// </summary>
	public class FindCombosHelper : IFindCombosHelper
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		/// <summary>
		/// Appends to combos; a cell already in a found combo, or in one already in the list, starts
		/// no second one. With quitEarly the search stops at the first combo.
		/// </summary>
		public void Execute(IList<Combo> combos, IList<int> indices, bool quitEarly)
		{
			var visited = new HashSet<int>();
			foreach(var combo in combos)
			{
				visited.UnionWith(combo.items);
			}

			foreach(var index in indices)
			{
				if(visited.Contains(index))
				{
					continue;
				}

				var color = GetMatchColor(index);
				if(color == ColorId.None)
				{
					continue;
				}

				var group = CollectGroup(index, color);
				visited.UnionWith(group);

				if(group.Count >= round.comboMinLength)
				{
					var combo = new Combo(group);
					combo.center = index;
					combos.Add(combo);

					if(quitEarly)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Flood fill over the neighbours with the same colour, in the order they are reached.
		/// </summary>
		private List<int> CollectGroup(int start, ColorId color)
		{
			var group = new List<int>();
			var queue = new Queue<int>();
			var seen = new HashSet<int>();
			queue.Enqueue(start);
			seen.Add(start);

			while(queue.Count > 0)
			{
				var index = queue.Dequeue();
				group.Add(index);

				foreach(var neighbor in board.GetNeighborIndices(index))
				{
					if(seen.Contains(neighbor))
					{
						continue;
					}
					seen.Add(neighbor);

					if(GetMatchColor(neighbor) == color)
					{
						queue.Enqueue(neighbor);
					}
				}
			}

			return group;
		}

		/// <summary>
		/// The colour the cell matches with, or None when it cannot match.
		/// </summary>
		private ColorId GetMatchColor(int index)
		{
			var item = board.GetItemAt(LayerId.Items, index);
			if(!item.HasComponent(CId.ItemColor))
			{
				return ColorId.None;
			}

			var color = item.GetComponent<ItemColor>(CId.ItemColor).id;
			if(color == ColorId.Random || itemHelper.StackContainsComponent(CId.MatchBlocking, index))
			{
				return ColorId.None;
			}

			return color;
		}
	}
}
