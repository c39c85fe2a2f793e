using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Lets the falling and new items arrive (or the reshuffled ones show) before the board is
	/// checked for cascades.
	/// </summary>
	public class EnterRenderRefilling : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		public override void Execute()
		{
			phases.Enter(PhaseType.RenderRefilling);
		}
	}
}
