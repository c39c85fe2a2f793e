using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Binds the app's signals that no command is bound to, as singletons, so that their
	/// dispatchers and listeners share one instance. Signals with commands get theirs from
	/// BindAppCommands; the ones shared with the game from BindCrossContextSignalsFromApp.
	/// </summary>
	public class BindAppSignals : Command
	{
		public override void Execute()
		{
			Bind<CurrentLevelIndexChangedSignal>();
			Bind<StartCurrentLevelSignal>();
			Bind<UserDataUpdatedSignal>();
			Bind<WorldMapLoadedSignal>();
			Bind<UpdateAppUISignal>();
			Bind<LanguageChangedSignal>();
			Bind<QuitComicSignal>();
			Bind<RestartComicSignal>();
			Bind<SetBackgroundCoverAlphaSignal>();
			Bind<ShowTwitcherNotificationSignal>();
			Bind<HideTwitcherNotificationSignal>();
			Bind<HideFacebookPopupSignal>();
			Bind<HelpshiftNotificationCountUpdatedSignal>();
			Bind<PaymentServiceStatusChangedSignal>();
			Bind<VideoAdsStatusUpdatedSignal>();
			Bind<SocialIDLoginStatusChangedSignal>();
			Bind<GoToBackgroundSignal>();
		}

		private void Bind<TSignal>()
		{
			injectionBinder.Bind<TSignal>().ToSingleton();
		}
	}
}
