namespace Alsanor.Futurama
{
	/// <summary>
	/// The RenderDissolving phase: once the removed items have dissolved, they are cleaned up.
	/// </summary>
	public class RenderDissolvingSystem : PhaseSystem
	{
		[Inject]
		public EnterCleanUpSignal enterCleanUp { get; set;}

		protected override void OnRendered()
		{
			Transition(enterCleanUp.Dispatch);
		}
	}
}
