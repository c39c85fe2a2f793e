namespace Alsanor.Futurama
{
	/// <summary>
	/// The Losing phase, entered by HandleLoss while the loss screen shows: the items finish
	/// rendering, and the round waits until AddMoves goes on with it or the game is removed.
	/// </summary>
	public class LosingSystem : PhaseSystem
	{
		protected override void OnRendered()
		{
		}
	}
}
