using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Lets the removed items play their dissolve before the board is cleaned up.
	/// </summary>
	public class EnterRenderDissolving : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		public override void Execute()
		{
			phases.Enter(PhaseType.RenderDissolving);
		}
	}
}
