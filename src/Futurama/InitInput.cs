/*
 * Readies the board for player input. A tutorial round switches to running mode; otherwise the
 * tutorial is advanced. A waiting companion starts charging and a losing one resumes with extra
 * moves. Finally a hint is prepared and spawning, climbing and warping are switched on.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class InitInput : Command
	{
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public ICompanion companion { get; set; }
		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }
		[Inject]
		public PrepareHintSignal prepareHint { get; set; }
		[Inject]
		public IDropping dropping { get; set; }
		[Inject]
		public IClimber climber { get; set; }
		[Inject]
		public IWarpField warpField { get; set; }
		
		public override void Execute()
		{
			switch (round.gameMode)
			{
			case GameMode.Tutorial:
				// After this switch, later calls take the Running path and advance the tutorial.
				round.gameMode = GameMode.Running;
				break;
			default:
			case GameMode.Running:
				advanceTutorial.Dispatch();
				break;
			}

			switch (companion.state){
			default:
			case CompanionState.Ready:
			case CompanionState.Cooldown:
				break;
			case CompanionState.Waiting:
				companion.state = CompanionState.Charging;
				break;
			case CompanionState.Lose:
				companion.ResumeWithExtraMoves();
				break;
			}
			
			prepareHint.Dispatch();
			dropping.shouldSpawn = true;
			climber.shouldClimb = true;
			warpField.shouldWarp = true;
		}
	}
}
