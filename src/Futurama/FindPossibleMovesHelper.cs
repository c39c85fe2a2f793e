using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Finds the swaps the player could make: two neighbouring swappable items, on cells no tutorial
	/// mark blocks for input, whose swap makes a combo, or of which one is always swappable. A swap
	/// is tried by swapping the two items on the board, looking for combos around both cells, and
	/// swapping them back.
	/// </summary>
	public class FindPossibleMovesHelper : IFindPossibleMovesHelper
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		/// <summary>
		/// Tries every pair of a given cell and its neighbours once, and appends each possible move.
		/// With quitEarly the search stops at the first one. A move made possible only by an always
		/// swappable item has no resulting combos, and is left out when checkAlwaysSwappable is
		/// false.
		/// </summary>
		public void Execute(IList<PossibleMove> possibleMoves, IList<int> indices, bool quitEarly, bool checkAlwaysSwappable = true)
		{
			var tried = new HashSet<long>();

			foreach(var origin in indices)
			{
				if(!CanSwap(origin))
				{
					continue;
				}

				foreach(var target in board.GetNeighborIndices(origin))
				{
					long key = origin < target ? (long)origin * board.count + target : (long)target * board.count + origin;
					if(!tried.Add(key) || !CanSwap(target))
					{
						continue;
					}

					var possibleMove = new PossibleMove();
					possibleMove.move.origin = origin;
					possibleMove.move.target = target;

					if(IsAlwaysSwappable(origin) || IsAlwaysSwappable(target))
					{
						if(!checkAlwaysSwappable)
						{
							continue;
						}
					}
					else
					{
						board.SwapItems(LayerId.Items, origin, target);
						findCombos.Execute(possibleMove.resultingCombos, new List<int> { origin, target }, false);
						board.SwapItems(LayerId.Items, origin, target);

						if(possibleMove.resultingCombos.Count == 0)
						{
							continue;
						}
					}

					possibleMoves.Add(possibleMove);
					if(quitEarly)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the first move for each set of combo cells, so swaps that complete the same combo
		/// count once. Moves without combos are kept each.
		/// </summary>
		public List<PossibleMove> FilterUniquePossibleMoves(List<PossibleMove> possibleMoves)
		{
			var unique = new List<PossibleMove>();
			var keys = new HashSet<string>();

			foreach(var possibleMove in possibleMoves)
			{
				var cells = new List<int>();
				foreach(var combo in possibleMove.resultingCombos)
				{
					cells.AddRange(combo.items);
				}

				if(cells.Count > 0)
				{
					cells.Sort();
					if(!keys.Add(string.Join(",", cells)))
					{
						continue;
					}
				}

				unique.Add(possibleMove);
			}

			return unique;
		}

		private bool CanSwap(int index)
		{
			return itemHelper.IsSwappable(index) && !itemHelper.StackContainsComponent(CId.InputBlocking, index);
		}

		private bool IsAlwaysSwappable(int index)
		{
			return board.GetItemAt(LayerId.Items, index).HasComponent(CId.AlwaysSwappable);
		}
	}
}
