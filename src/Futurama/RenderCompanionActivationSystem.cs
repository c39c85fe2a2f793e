namespace Alsanor.Futurama
{
	/// <summary>
	/// The RenderCompanionActivation phase: once the companion's action has played, the items it
	/// hit or set off are handled like a move's.
	/// </summary>
	public class RenderCompanionActivationSystem : PhaseSystem
	{
		[Inject]
		public EnterHandleItemsSignal enterHandleItems { get; set;}

		protected override void OnRendered()
		{
			Transition(enterHandleItems.Dispatch);
		}
	}
}
