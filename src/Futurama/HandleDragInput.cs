using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Starts a swap when the player drags an item onto a neighbour while the board takes input: the
	/// two items change places on the board and move there on screen, and the Swapping phase waits
	/// for the move before CheckSwapping judges the swap. A drag of an item that cannot be swapped,
	/// onto a cell that is no neighbour, on the boss's turn or while the companion waits for its
	/// target is ignored.
	/// </summary>
	public class HandleDragInput : Command
	{
		[Inject]
		public PairData pair { get; set;}

		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public ICurrentMove move { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public ICompanion companion { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		public override void Execute()
		{
			if(phases.currentType != PhaseType.ReceivingInput || !move.dragStarted)
			{
				return;
			}

			int origin = pair.originIndex;
			int target = pair.targetIndex;

			if(!board.AreNeighbors(origin, target) || !CanSwap(origin) || !CanSwap(target))
			{
				return;
			}

			if(round.currentPlayerType != PlayerTypeId.User || companion.state == CompanionState.Activated)
			{
				return;
			}

			// One drag makes one swap.
			move.dragStarted = false;
			move.origin = origin;
			move.target = target;

			SwapItems(origin, target);
			phases.Enter(PhaseType.Swapping);
		}

		private bool CanSwap(int index)
		{
			return itemHelper.IsSwappable(index) && !itemHelper.StackContainsComponent(CId.InputBlocking, index);
		}

		/// <summary>
		/// The dragged item is the active one of the swap.
		/// </summary>
		private void SwapItems(int origin, int target)
		{
			var originItem = board.GetItemAt(LayerId.Items, origin);
			var targetItem = board.GetItemAt(LayerId.Items, target);

			board.SwapItems(LayerId.Items, origin, target);

			AddMove(originItem, origin, target, ItemEventId.SwapActive);
			AddMove(targetItem, target, origin, ItemEventId.SwapPassive);
		}

		private void AddMove(Entitas.Entity item, int from, int to, ItemEventId eventId)
		{
			Moving.Between(board, from, to, settings.view.snapInDuration).StartOn(item);

			item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(new ItemEvents.Event() { id = eventId });
		}
	}
}
