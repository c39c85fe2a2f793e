using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The RenderRefilling phase: once the falling and new items have arrived, drop items that
	/// reached an exit leave (and the board is refilled again), then new combos are resolved as a
	/// cascade. When the board has settled the move goes on:
	/// - during the last hurrah, HandleEndOfMove;
	/// - when no action is pending (the round's start, a reshuffle), PrepareNextMove;
	/// - after a swap, first the post-move actions: climbers climb and Nibblonians eat
	///   (PostMoveActions1), conveyors move (PostMoveActions2), warp fields act (PostMoveActions3),
	///   and the board settles again;
	/// - then HandleEndOfMove ends the move, and no action is pending any more; a companion's or
	///   boost's action comes straight here, as the post-move actions are a swap's (StartGame marks
	///   them executed, and only InitMove clears the mark).
	/// </summary>
	public class RenderRefillingSystem : PhaseSystem
	{
		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		[Inject]
		public HandleDroppingSignal handleDropping { get; set;}

		[Inject]
		public HandleRefillingSignal handleRefilling { get; set;}

		[Inject]
		public ProcessCombosSignal processCombos { get; set;}

		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set;}

		[Inject]
		public HandleClimbingSignal handleClimbing { get; set;}

		[Inject]
		public HandleNibblonianSignal handleNibblonian { get; set;}

		[Inject]
		public HandleEndOfMoveSignal handleEndOfMove { get; set;}

		protected override void OnRendered()
		{
			int emptyCells = CountEmptyCells();
			handleDropping.Dispatch(new List<Entity>());
			if(CountEmptyCells() > emptyCells)
			{
				handleRefilling.Dispatch();
				return;
			}

			var combos = new List<Combo>();
			findCombos.Execute(combos, board.allIndices, false);
			if(combos.Count > 0)
			{
				Transition(() =>
				{
					round.cascades++;
					processCombos.Dispatch(combos, false);
				});
				return;
			}

			Transition(Settled);
		}

		private void Settled()
		{
			if(round.gameMode == GameMode.LastHurrah)
			{
				handleEndOfMove.Dispatch();
			}
			else if(round.lastActionType == LastActionType.None)
			{
				prepareNextMove.Dispatch();
			}
			else if(!round.executedPostMoveActions)
			{
				round.executedPostMoveActions = true;
				handleClimbing.Dispatch(new ReturnValue<bool>());
				handleNibblonian.Dispatch();
				phases.Enter(PhaseType.PostMoveActions1);
			}
			else
			{
				round.lastActionType = LastActionType.None;
				handleEndOfMove.Dispatch();
			}
		}

		private int CountEmptyCells()
		{
			return board.FindItemIndicesWithComponent(LayerId.Items, CId.Empty).Count;
		}
	}
}
