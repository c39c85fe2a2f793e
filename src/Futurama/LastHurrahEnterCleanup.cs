using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The end of the last hurrah: the board hides, and once it is hidden
	/// (settings.view.lastHurrahBoardHidePhaseDuration) the last hurrah is finished.
	/// </summary>
	public class LastHurrahEnterCleanup : Command
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public HideBoardSignal hideBoard { get; set; }

		[Inject]
		public DelayedExecutionSignal delayedExecution { get; set; }

		[Inject]
		public HandleLastHurrahFinishedSignal handleLastHurrahFinished { get; set; }

		public override void Execute()
		{
			// Retained until the delayed call finishes the last hurrah.
			Retain();
			bool showBoard = false;
			hideBoard.Dispatch(showBoard);
			delayedExecution.Dispatch(settings.view.lastHurrahBoardHidePhaseDuration, Finish);
		}

		private void Finish()
		{
			handleLastHurrahFinished.Dispatch();
			Release();
		}
	}
}
