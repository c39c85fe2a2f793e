using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Undoes a swap that made no combo: the two items go back to their cells, on screen too, and
	/// the board takes input again. No move is counted.
	/// </summary>
	public class RevertSwapping : Command
	{
		[Inject]
		public ICurrentMove move { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		public override void Execute()
		{
			var originItem = board.GetItemAt(LayerId.Items, move.origin);
			var targetItem = board.GetItemAt(LayerId.Items, move.target);

			board.SwapItems(LayerId.Items, move.origin, move.target);

			// The item now at target came from origin and goes back, and the other way round.
			AddMove(originItem, move.origin, move.target);
			AddMove(targetItem, move.target, move.origin);

			phases.Enter(PhaseType.ReceivingInput);
		}

		private void AddMove(Entitas.Entity item, int from, int to)
		{
			Moving.Between(board, from, to, settings.view.snapBackDuration).StartOn(item);
		}
	}
}
