using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Bought moves after running out: the move limit grows and the round goes on. It goes on from
	/// the dissolving phase, so whatever was taken off the board meanwhile (finished climbers)
	/// dissolves and is refilled before the next move is prepared.
	/// </summary>
	public class AddMoves : Command
	{
		[Inject]
		public int moves { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public EnterRenderDissolvingSignal enterRenderDissolving { get; set; }

		[Inject]
		public UpdateMovesUISignal updateMovesUI { get; set; }

		public override void Execute()
		{
			round.maxMoves += moves;
			updateMovesUI.Dispatch(0f);
			enterRenderDissolving.Dispatch();
		}
	}
}
