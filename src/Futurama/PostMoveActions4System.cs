namespace Alsanor.Futurama
{
	/// <summary>
	/// The last post-move phase, entered by HandleEndOfMove: once it has played, the next move is
	/// prepared; during the last hurrah the next item is placed instead.
	/// </summary>
	public class PostMoveActions4System : PhaseSystem
	{
		[Inject]
		public IRound round { get; set;}

		[Inject]
		public PrepareNextMoveSignal prepareNextMove { get; set;}

		[Inject]
		public LastHurrahHandleItemPlacingSignal lastHurrahHandleItemPlacing { get; set;}

		protected override void OnRendered()
		{
			Transition(Next);
		}

		private void Next()
		{
			if(round.gameMode == GameMode.LastHurrah)
			{
				lastHurrahHandleItemPlacing.Dispatch();
			}
			else
			{
				prepareNextMove.Dispatch();
			}
		}
	}
}
