using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Reshuffles a board without possible moves: the colours of the reshuffleable gems that can be
	/// swapped are dealt out again among them until the board holds no combo and has a possible
	/// move. If no deal does, CreateMatch recolours a few of them into a match one swap away. The
	/// gems then show their new colours.
	/// </summary>
	public class ReshuffleGems : Command
	{
		private const int MAX_DEALS = 100;

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set;}

		[Inject]
		public CreateMatchSignal createMatch { get; set;}

		[Inject]
		public AnimateReshuffleSignal animateReshuffle { get; set;}

		public override void Execute()
		{
			var indices = new List<int>();
			var gems = new List<Entity>();
			var colors = new List<ColorId>();
			foreach(var index in board.FindItemIndicesWithComponent(LayerId.Items, CId.Reshuffleable))
			{
				var item = board.GetItemAt(LayerId.Items, index);
				if(!itemHelper.IsSwappable(index) || !item.HasComponent(CId.ItemColor))
				{
					continue;
				}
				indices.Add(index);
				gems.Add(item);
				colors.Add(item.GetComponent<ItemColor>(CId.ItemColor).id);
			}

			bool solved = false;
			for(int deal = 0; deal < MAX_DEALS && !solved; deal++)
			{
				colors.Shuffle();
				for(int i = 0; i < gems.Count; i++)
				{
					gems[i].GetComponent<ItemColor>(CId.ItemColor).id = colors[i];
				}
				solved = !HasCombo() && HasPossibleMove();
			}

			if(!solved && indices.Count > 0)
			{
				var solution = new ReturnValue<List<int>>();
				createMatch.Dispatch(solution, indices, new List<ColorId>(round.colorSpawnPercentages.Keys), round.comboMinLength);
			}

			foreach(var gem in gems)
			{
				gem.EnsureComponent(CId.UpdateViewColor);
			}

			lastRoundStatistics.amountReshuffles++;
			animateReshuffle.Dispatch(gems);
		}

		private bool HasCombo()
		{
			var combos = new List<Combo>();
			findCombos.Execute(combos, board.allIndices, true);
			return combos.Count > 0;
		}

		private bool HasPossibleMove()
		{
			var possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, board.allIndices, true, false);
			return possibleMoves.Count > 0;
		}
	}
}
