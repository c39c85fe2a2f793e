namespace Alsanor.Futurama
{
	/// <summary>
	/// The Swapping phase: once the two swapped items have arrived, CheckSwapping judges the swap.
	/// </summary>
	public class SwappingSystem : PhaseSystem
	{
		[Inject]
		public CheckSwappingSignal checkSwapping { get; set;}

		protected override void OnRendered()
		{
			Transition(checkSwapping.Dispatch);
		}
	}
}
