/*
 * Treats giving up as losing, ending the match through HandleMatchEndSignal with a Lost result and
 * a score of -1.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class HandleGiveUp : Command
	{
		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		public override void Execute()
		{
			handleMatchEnd.Dispatch(LastRoundStatistics.Result.Lost, -1);
		}
	}
}
