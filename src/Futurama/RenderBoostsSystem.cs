namespace Alsanor.Futurama
{
	/// <summary>
	/// The RenderBoosts phase: once the used boost's effect has played, HandleBoostRenderingFinished
	/// goes on with the move.
	/// </summary>
	public class RenderBoostsSystem : PhaseSystem
	{
		[Inject]
		public HandleBoostRenderingFinishedSignal handleBoostRenderingFinished { get; set;}

		protected override void OnRendered()
		{
			Transition(handleBoostRenderingFinished.Dispatch);
		}
	}
}
