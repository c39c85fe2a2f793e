/*
 * Base for commands that end with a phase change plus a screen transition. SwitchToPhase always
 * enters the phase, then sends a "screen!transition" event only when both ids are given. For
 * example, Game and Lost give Game!Lost.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public abstract class HandleScreenFlow : Command
	{
		public const string GAME_SCREEN_ID = "Game";

		[Inject]
		public IGamePhases phases { get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		protected void SwitchToPhase(PhaseType type, string screenId, string transitionId)
		{
			phases.Enter (type);
			
			if (screenId != null && transitionId != null)
			{
				managedViewEvent.Dispatch (screenId + "!" + transitionId);
			}
		}
	}
}
