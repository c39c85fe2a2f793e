using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Tells the app's game HUD the moves left, animated. The float the signal carries is not
	/// read: its senders pass 0.
	/// </summary>
	public class UpdateMovesUI : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public MovesUpdatedSignal movesUpdated { get; set; }

		public override void Execute()
		{
			movesUpdated.Dispatch(round.maxMoves - round.moves, true);
		}
	}
}
