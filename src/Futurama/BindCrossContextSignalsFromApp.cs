using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// First async init command of the app. Binds, as cross-context singletons, the signals that
	/// the app and a game context share, so both get the same instance: commands bound to one in
	/// either context run on the other's dispatches. Also binds the cache the game context adds
	/// its signals to.
	/// </summary>
	public class BindCrossContextSignalsFromApp : Command
	{
		public override void Execute()
		{
			injectionBinder.Bind<ICrossContextSignalCache>().To<CrossContextSignalCache>().ToSingleton().CrossContext();

			// Dispatched by the app, bound to commands by the game (BindCrossContextToGame).
			Bind<FrameUpdateSignal>();
			Bind<StartGameSignal>();
			Bind<PauseGameSignal>();
			Bind<ResumeGameSignal>();
			Bind<CancelGameSignal>();
			Bind<RemoveGameSignal>();
			Bind<AddMovesSignal>();
			Bind<AddHealthSignal>();
			Bind<ClearFinishedClimbersSignal>();
			Bind<HideBoardSignal>();
			Bind<ShowBoardSignal>();
			Bind<StartLastHurrahSignal>();
			Bind<InitBossBattleUISignal>();
			Bind<InitGameUISignal>();

			// Dispatched by the game, bound to commands by the app (BindAppCommands).
			Bind<ManagedViewEventSignal>();
			Bind<HandleMatchEndSignal>();
			Bind<DecideWhatToDoAfterLastHurrahSignal>();
			Bind<DelayedExecutionSignal>();
			Bind<SlowUpdateSignal>();
			Bind<SaveUserSignal>();
			Bind<TrackSignal>();
			Bind<TrackFunnelSignal>();

			// Dispatched by the game, listened to by app mediators.
			Bind<GameEndedSignal>();
			Bind<GameWonSignal>();
			Bind<ShowBoostBubbleSignal>();
			Bind<SetBoostPurchaseTypeSignal>();
			Bind<UpdateBoostsUISignal>();
			Bind<BossBattleTriggerComboEffectSignal>();
			Bind<BossBattleProgressUpdatedSignal>();
		}

		private void Bind<TSignal>()
		{
			injectionBinder.Bind<TSignal>().ToSingleton().CrossContext();
		}
	}
}
