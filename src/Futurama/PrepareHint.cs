using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Finds the moves to suggest when input opens, best first (the longest combo), and turns the
	/// hint on; the ReceivingInput phase shows them after its delays. A tutorial that shows no
	/// hints keeps them off.
	/// </summary>
	public class PrepareHint : Command
	{
		[Inject]
		public IHint hint { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public ITutorial tutorial { get; set;}

		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set;}

		public override void Execute()
		{
			var possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);
			var suggestedMoves = findPossibleMoves.FilterUniquePossibleMoves(possibleMoves);
			suggestedMoves.Sort((a, b) => GetLongestCombo(b).CompareTo(GetLongestCombo(a)));

			hint.suggestedMoves = suggestedMoves;
			hint.currentHintedMoveIndex = 0;
			round.showHint = suggestedMoves.Count > 0 && (!tutorial.isActive || tutorial.showHints);
		}

		private static int GetLongestCombo(PossibleMove possibleMove)
		{
			int longest = 0;
			foreach(var combo in possibleMove.resultingCombos)
			{
				if(combo.items.Count > longest)
				{
					longest = combo.items.Count;
				}
			}
			return longest;
		}
	}
}
