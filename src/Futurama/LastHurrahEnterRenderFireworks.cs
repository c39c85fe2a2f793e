using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The fireworks play for settings.view.lastHurrahFireworksAnimationDuration. Then the charge
	/// left in the companion is scored, which shows for lastHurrahCompanionScoreDuration, and the
	/// last hurrah is cleaned up.
	/// </summary>
	public class LastHurrahEnterRenderFireworks : Command
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public LastHurrahScoreCompanionSignal lastHurrahScoreCompanion { get; set; }

		[Inject]
		public LastHurrahEnterCleanupSignal lastHurrahEnterCleanup { get; set; }

		public override void Execute()
		{
			// Retained until the cleanup is dispatched, because the delayed calls outlive Execute.
			Retain();
			delayedExecution.Dispatch(settings.view.lastHurrahFireworksAnimationDuration, ScoreCompanion);
		}

		private void ScoreCompanion()
		{
			lastHurrahScoreCompanion.Dispatch();
			delayedExecution.Dispatch(settings.view.lastHurrahCompanionScoreDuration, Cleanup);
		}

		private void Cleanup()
		{
			lastHurrahEnterCleanup.Dispatch();
			Release();
		}
	}
}
