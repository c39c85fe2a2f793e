namespace Alsanor.Futurama
{
	/// <summary>
	/// The third post-move phase (warp fields acted): the items moved after the move may have made
	/// combos or left empty cells, so combos are resolved or the board is refilled. When it settles
	/// again, RenderRefillingSystem ends the move.
	/// </summary>
	public class PostMoveActions3System : PhaseSystem
	{
		[Inject]
		public FindAndDissolveCombosSignal findAndDissolveCombos { get; set;}

		protected override void OnRendered()
		{
			Transition(FindAndDissolveCombos);
		}

		private void FindAndDissolveCombos()
		{
			findAndDissolveCombos.Dispatch(true);
		}
	}
}
