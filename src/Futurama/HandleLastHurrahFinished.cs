using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// After the last hurrah the round is won: the match ends with the round's score, which
	/// stores it with its stars, and the app decides what comes next.
	/// </summary>
	public class HandleLastHurrahFinished : Command
	{
		[Inject]
		public IScore score { get; set; }

		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		[Inject]
		public DecideWhatToDoAfterLastHurrahSignal decideWhatToDoAfterLastHurrah { get; set; }

		public override void Execute()
		{
			handleMatchEnd.Dispatch(LastRoundStatistics.Result.Won, score.amount);
			decideWhatToDoAfterLastHurrah.Dispatch();
		}
	}
}
