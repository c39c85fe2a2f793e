using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Opens the board for the player's next swap or tap.
	/// </summary>
	public class EnterReceivingInput : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		public override void Execute()
		{
			phases.Enter(PhaseType.ReceivingInput);
		}
	}
}
