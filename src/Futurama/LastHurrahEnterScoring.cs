using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The placing and the fireworks are over: scores count plainly again, the HUD learns the
	/// score the last hurrah made, and the fireworks render.
	/// </summary>
	public class LastHurrahEnterScoring : Command
	{
		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ScoreUpdatedSignal scoreUpdated { get; set; }

		[Inject]
		public LastHurrahEnterRenderFireworksSignal lastHurrahEnterRenderFireworks { get; set; }

		public override void Execute()
		{
			score.SetMultiplier(1f);
			scoreUpdated.Dispatch(score.amount);
			lastHurrahEnterRenderFireworks.Dispatch();
		}
	}
}
