using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The constraints DistributeColors can be given. Each looks at the board as it is coloured now.
	/// The swappable cells are cached for the move searches; RefreshCach takes them anew, and must be
	/// called once the board's items have changed place.
	/// </summary>
	public class DistributeColorConstraints : IDistributeColorContraints
	{
		/// <summary>
		/// The cells being coloured.
		/// </summary>
		public class ContraintVO
		{
			public IList<int> indices;
		}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public ILevel level { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set;}

		private List<int> _swappableIndices;

		public void RefreshCach()
		{
			_swappableIndices = new List<int>();
			foreach(var index in board.allIndices)
			{
				if(itemHelper.IsSwappable(index))
				{
					_swappableIndices.Add(index);
				}
			}
		}

		/// <summary>
		/// No combo starts at the cells.
		/// </summary>
		public bool NoCombo(ContraintVO vo)
		{
			var combos = new List<Combo>();
			findCombos.Execute(combos, vo.indices, true);
			return combos.Count == 0;
		}

		/// <summary>
		/// Some possible move makes a combo as long as a bullet's.
		/// </summary>
		public bool OneSuperGemCombo(ContraintVO vo)
		{
			foreach(var possibleMove in FindMoves(false))
			{
				foreach(var combo in possibleMove.resultingCombos)
				{
					if(combo.items.Count >= settings.comboBulletLength)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The possible moves score at least the level's minimum (PossibleMovesHelper.CalculateScore).
		/// </summary>
		public bool MinMatchScore(ContraintVO vo)
		{
			return FindMoves(false).CalculateScore() >= level.acsMin;
		}

		/// <summary>
		/// At least one swap makes a match.
		/// </summary>
		public bool SingleMatch(ContraintVO vo)
		{
			return FindMoves(true).Count > 0;
		}

		private List<PossibleMove> FindMoves(bool quitEarly)
		{
			if(_swappableIndices == null)
			{
				RefreshCach();
			}
			var possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, _swappableIndices, quitEarly, false);
			return possibleMoves;
		}
	}
}
