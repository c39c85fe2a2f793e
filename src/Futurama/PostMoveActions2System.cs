namespace Alsanor.Futurama
{
	/// <summary>
	/// The second post-move phase (conveyors moved, see EnterPostMoveActions2): once the belts have
	/// moved, the warp fields act and the third post-move phase shows them.
	/// </summary>
	public class PostMoveActions2System : PhaseSystem
	{
		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public HandleWarpFieldSignal handleWarpField { get; set;}

		protected override void OnRendered()
		{
			Transition(EnterPostMoveActions3);
		}

		private void EnterPostMoveActions3()
		{
			handleWarpField.Dispatch(new ReturnValue<bool>());
			phases.Enter(PhaseType.PostMoveActions3);
		}
	}
}
