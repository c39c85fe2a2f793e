using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gives each phase of a move the system that drives it. The phases that only wait (Pausing,
	/// BuyBoost, ActivatingCompanion, ActivatingBoost) run no system; while the round waits for
	/// the last hurrah or after a loss, the items only finish rendering.
	/// </summary>
	public class InitGamePhases : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			Add<ReceivingInputSystem>(PhaseType.ReceivingInput);
			Add<SwappingSystem>(PhaseType.Swapping);
			Add<RenderCompanionActivationSystem>(PhaseType.RenderCompanionActivation);
			Add<RenderMagnetoSystem>(PhaseType.RenderMagneto);
			Add<HandleItemsSystem>(PhaseType.HandleItems);
			Add<ScoringSystem>(PhaseType.Scoring);
			Add<RenderDissolvingSystem>(PhaseType.RenderDissolving);
			Add<CleanupSystem>(PhaseType.Cleanup);
			Add<RenderRefillingSystem>(PhaseType.RenderRefilling);
			Add<RenderBoostsSystem>(PhaseType.RenderBoosts);
			Add<PostMoveActions1System>(PhaseType.PostMoveActions1);
			Add<PostMoveActions2System>(PhaseType.PostMoveActions2);
			Add<PostMoveActions3System>(PhaseType.PostMoveActions3);
			Add<PostMoveActions4System>(PhaseType.PostMoveActions4);
			Add<WaitToStartLastHurrahSystem>(PhaseType.WaitToStartLastHurrah);
			Add<LosingSystem>(PhaseType.Losing);
		}

		/// <summary>
		/// The system is created and injected by the context.
		/// </summary>
		private void Add<TSystem>(PhaseType type) where TSystem : IFuturamaSystem
		{
			phases.Add(type, new Phase().Add(injectionBinder.GetInstance<TSystem>()));
		}
	}
}
