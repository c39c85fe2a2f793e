namespace Alsanor.Futurama
{
	/// <summary>
	/// The Scoring phase: once the HUD has the new score, the removed items dissolve.
	/// </summary>
	public class ScoringSystem : PhaseSystem
	{
		[Inject]
		public EnterRenderDissolvingSignal enterRenderDissolving { get; set;}

		protected override void OnRendered()
		{
			Transition(enterRenderDissolving.Dispatch);
		}
	}
}
