/*
 * Pauses the game and counts pause requests. Only a call made outside Pausing saves the current
 * phase and whether hints were showing, and clears those hints. Every call increments
 * pauseCounter, which ResumeGame decrements.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class PauseGame : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public IHint hint { get; set; }
		[Inject]
		public ResetHintSignal resetHint { get; set; }

		public override void Execute()
		{
			if(phases.currentType != PhaseType.Pausing)
			{
				round.pausedPhase = phases.currentType;
				phases.Enter (PhaseType.Pausing);
				round.pausedHint = hint.suggestedMoves.Count > 0;
				if(hint.suggestedMoves.Count > 0)
					resetHint.Dispatch();
			}

			++round.pauseCounter;
		}
	}
}
