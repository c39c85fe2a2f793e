using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Binds the game's signals that no command is bound to, as singletons, so that their
	/// dispatchers and listeners share one instance. The ones the game sends to the app's HUD are
	/// bound cross-context, so app mediators get the same instances. Signals with commands get
	/// theirs from BindGameCommands and BindCrossContextToGame; the signals the app shares with
	/// the game are the app's (BindCrossContextSignalsFromApp).
	/// </summary>
	public class BindGameSignals : Command
	{
		public override void Execute()
		{
			// Sent by the game, for the app's game HUD.
			BindCrossContext<ScoreUpdatedSignal>();
			BindCrossContext<MovesUpdatedSignal>();
			BindCrossContext<ObjectiveProgressUpdatedSignal>();
			BindCrossContext<ObjectiveItemScoredSignal>();
			BindCrossContext<ShowGameMessageSignal>();
			BindCrossContext<ShouldDelayLastHurrahSignal>();

			// Within the game.
			Bind<GameStartedSignal>();
			Bind<ShowPreGameBoostBannerSignal>();
			Bind<ShowTutorialStepSignal>();
			Bind<TutorialFinishedSignal>();
			Bind<TutorialInputCompletedSignal>();
			Bind<ShowFirstSessionEndAnimationSignal>();
			Bind<PlayBoostTubeTriggerAnimationSignal>();
			Bind<CompanionChargeScoredSignal>();
			Bind<CompanionUpdatedSignal>();
			Bind<AddViewComponentSignal>();
			Bind<AddTouchColliderSignal>();
			Bind<ShowLightningBoltEffectSignal>();
			Bind<TriggerCameraShakeSignal>();
		}

		private void Bind<TSignal>()
		{
			injectionBinder.Bind<TSignal>().ToSingleton();
		}

		private void BindCrossContext<TSignal>()
		{
			injectionBinder.Bind<TSignal>().ToSingleton().CrossContext();
		}
	}
}
