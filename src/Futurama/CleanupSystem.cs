namespace Alsanor.Futurama
{
	/// <summary>
	/// The Cleanup phase: once the removed items are gone, the board is refilled.
	/// </summary>
	public class CleanupSystem : PhaseSystem
	{
		[Inject]
		public HandleRefillingSignal handleRefilling { get; set;}

		protected override void OnRendered()
		{
			Transition(handleRefilling.Dispatch);
		}
	}
}
