namespace Alsanor.Futurama
{
	/// <summary>
	/// The RenderMagneto phase: once the pulled items have arrived, HandleMagnetoAnimationDone looks
	/// for the combos they made.
	/// </summary>
	public class RenderMagnetoSystem : PhaseSystem
	{
		[Inject]
		public HandleMagnetoAnimationDoneSignal handleMagnetoAnimationDone { get; set;}

		protected override void OnRendered()
		{
			Transition(handleMagnetoAnimationDone.Dispatch);
		}
	}
}
