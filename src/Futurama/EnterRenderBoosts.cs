using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Lets a used in-round boost play its effect; HandleBoostRenderingFinished follows.
	/// </summary>
	public class EnterRenderBoosts : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		public override void Execute()
		{
			phases.Enter(PhaseType.RenderBoosts);
		}
	}
}
