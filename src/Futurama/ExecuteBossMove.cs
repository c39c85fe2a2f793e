using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The boss's turn. After the boss's delay it plays the possible move whose combos take the
	/// most items, a random one among equals, the way the player swaps: the two items change
	/// places and move there, and the Swapping phase judges the swap. With no move to play the
	/// turn passes back.
	/// </summary>
	public class ExecuteBossMove : Command
	{
		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public ICurrentMove move { get; set;}

		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		[Inject]
		public IFindPossibleMovesHelper findPossibleMoves { get; set;}

		[Inject]
		public MoveItemToSignal moveItemTo { get; set;}

		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set;}

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set;}

		public override void Execute()
		{
			delayedExecution.Dispatch(settings.bossMoveDelay + settings.view.bossSwapAnimationDelay, Play);
		}

		private void Play()
		{
			var possibleMoves = new List<PossibleMove>();
			findPossibleMoves.Execute(possibleMoves, board.allIndices, false, true);
			var chosen = Choose(findPossibleMoves.FilterUniquePossibleMoves(possibleMoves));
			if(chosen == null)
			{
				prepareNextMove.Dispatch();
				return;
			}

			int origin = chosen.move.origin;
			int target = chosen.move.target;
			move.origin = origin;
			move.target = target;

			var originItem = board.GetItemAt(LayerId.Items, origin);
			var targetItem = board.GetItemAt(LayerId.Items, target);
			board.SwapItems(LayerId.Items, origin, target);
			Swap(originItem, origin, target, ItemEventId.SwapActive);
			Swap(targetItem, target, origin, ItemEventId.SwapPassive);

			phases.Enter(PhaseType.Swapping);
		}

		private static PossibleMove Choose(List<PossibleMove> possibleMoves)
		{
			var best = new List<PossibleMove>();
			int bestCount = -1;
			foreach(var possibleMove in possibleMoves)
			{
				int count = 0;
				foreach(var combo in possibleMove.resultingCombos)
				{
					count += combo.items.Count;
				}
				if(count > bestCount)
				{
					best.Clear();
					bestCount = count;
				}
				if(count == bestCount)
				{
					best.Add(possibleMove);
				}
			}
			return best.Count > 0 ? best[SeededRandom.NextInt(best.Count)] : null;
		}

		private void Swap(Entity item, int from, int to, ItemEventId eventId)
		{
			moveItemTo.Dispatch(new MoveItemData()
			{
				item = item,
				originIndex = from,
				targetIndex = to,
				duration = settings.view.snapInDuration,
				updateBoardPosition = false
			});
			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = eventId });
		}
	}
}
