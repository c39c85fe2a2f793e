using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Reshuffles a board without possible moves: the colours of the reshuffleable gems that can be
	/// swapped are shuffled and dealt out again among them, cell by cell; a gem whose dealt colour
	/// would make a combo takes another colour of the round that makes none. If the board then has
	/// no possible move, CreateMatch recolours a few of them into a match one swap away. The gems
	/// then show their new colours.
	/// </summary>
	public class ReshuffleGems : Command
	{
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

			// Random never matches, so a gem not yet dealt counts for no combo.
			foreach(var gem in gems)
			{
				gem.GetComponent<ItemColor>(CId.ItemColor).id = ColorId.Random;
			}
			colors.Shuffle();
			for(int i = 0; i < gems.Count; i++)
			{
				DealColor(gems[i].GetComponent<ItemColor>(CId.ItemColor), indices[i], colors[i]);
			}

			if(!HasPossibleMove() && indices.Count > 0)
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

		/// <summary>
		/// The dealt colour, or else the first colour of the round that makes no combo at the cell.
		/// </summary>
		private void DealColor(ItemColor itemColor, int index, ColorId dealt)
		{
			var choices = new List<ColorId>(round.colorSpawnPercentages.Keys);
			choices.Shuffle();
			choices.Insert(0, dealt);
			foreach(var color in choices)
			{
				itemColor.id = color;
				var combos = new List<Combo>();
				findCombos.Execute(combos, new List<int> { index }, true);
				if(combos.Count == 0)
				{
					return;
				}
			}
			itemColor.id = dealt;
		}

		private bool HasPossibleMove()
		{
			var possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, board.allIndices, true, false);
			return possibleMoves.Count > 0;
		}
	}
}
