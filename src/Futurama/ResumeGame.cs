/*
 * Reverses PauseGame. Leaving the boost-buying phase goes straight back to input without touching
 * the pause count. From Pausing, the saved phase is restored and a hint cleared at pause time is
 * prepared again. The counter then drops by one but never below zero, so 0 stays 0 and 2 becomes
 * 1.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class ResumeGame : Command
	{
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public IGamePhases gamePhases { get; set; }
		[Inject]
		public PrepareHintSignal prepareHint { get; set; }

		public override void Execute()
		{
			if(gamePhases.currentType == PhaseType.BuyBoost)
			{
				gamePhases.Enter (PhaseType.ReceivingInput);
				return;
			}
			
			if(gamePhases.currentType == PhaseType.Pausing)
			{
				gamePhases.Enter (round.pausedPhase);
				if(round.pausedHint == true)
				{
					round.pausedHint = false;
					prepareHint.Dispatch();
				}
			} else if(round.pauseCounter == 0)
			{
				Log.Warning ("RESUME: ATTEMPTING TO RESUME FROM INVALID STATE", gamePhases.currentType.ToString ());
			}
			round.pauseCounter = round.pauseCounter <= 0? 0 : round.pauseCounter - 1;
		}
	}
}
