using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Once the set-off items are handled, the HUD learns the new score and objective progress.
	/// </summary>
	public class EnterScoring : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public IScore score { get; set;}

		[Inject]
		public ScoreUpdatedSignal scoreUpdated { get; set;}

		[Inject]
		public GetObjectiveProgressSignal getObjectiveProgress { get; set;}

		public override void Execute()
		{
			scoreUpdated.Dispatch(score.amount);
			getObjectiveProgress.Dispatch(new ReturnValue<List<ObjectiveProgress>>());
			phases.Enter(PhaseType.Scoring);
		}
	}
}
