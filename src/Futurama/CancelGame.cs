using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The player leaves the running round from the pause screen (quit or replay). The round ends
	/// as quit; the -1 score is never stored, as scores are recorded only for wins.
	/// </summary>
	public class CancelGame : Command
	{
		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		public override void Execute()
		{
			handleMatchEnd.Dispatch(LastRoundStatistics.Result.Quit, -1);
		}
	}
}
