using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs on every frame: the current phase updates its systems.
	/// </summary>
	public class ExecuteFrameUpdate : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			phases.Update();
		}
	}
}
