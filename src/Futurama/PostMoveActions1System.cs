namespace Alsanor.Futurama
{
	/// <summary>
	/// The first post-move phase (climbers climbed, see RenderRefillingSystem): once it has played,
	/// EnterPostMoveActions2 moves the conveyors.
	/// </summary>
	public class PostMoveActions1System : PhaseSystem
	{
		[Inject]
		public EnterPostMoveActions2Signal enterPostMoveActions2 { get; set;}

		protected override void OnRendered()
		{
			Transition(enterPostMoveActions2.Dispatch);
		}
	}
}
