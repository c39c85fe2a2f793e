/*
 * Maps each app signal to the command that runs when it is dispatched, using the StrangeIoC
 * command binder that comes with Command. Execute has to run before any of these signals is
 * dispatched, since a signal with no binding starts no command. Commands elsewhere depend on this:
 * HandleGiveUp dispatches HandleMatchEndSignal, and GetContentMissing dispatches
 * CheckWorldAssetAvailableSignal. The whole run sits between Timer.Mark and Timer.MarkEnd.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs as a StrangeIoC command itself, so its commandBinder is injected before Execute is
	/// called.
	/// </summary>
	public class BindAppCommands : Command
	{
		public override void Execute()
		{
			// Opens a timing mark labelled with this command's name; the matching MarkEnd is the
			// last statement, so every binding below falls between the two.
			Alsanor.Utils.Timer.Mark("BindAppCommands");

			//App
			commandBinder.Bind<SlowUpdateSignal>().To<OnSlowUpdate>().Pooled();
			// Pooled() lets StrangeIoC reuse command instances from a pool instead of creating one
			// per dispatch; almost every binding here uses it.
			commandBinder.Bind<AwakeFromBackgroundSignal>().To<AwakeFromBackground>().Pooled();
			commandBinder.Bind<GoToBackgroundSignal>().To<GoToBackground>().Pooled();
			commandBinder.Bind<LoadingScreenActivatedSignal>().To<LoadingScreenActivated>().Pooled();
			commandBinder.Bind<CheckToAddLivesSignal>().To<CheckToAddLives>().Pooled();
			commandBinder.Bind<HandleVideoAdsRewardSignal>().To<HandleVideoAdsReward>().Pooled();
			commandBinder.Bind<HandleDiamondSpinRewardSignal>().To<HandleDiamondSpinReward>().Pooled();
			// HandleDeepLink dispatches this signal with a configured quantity multiplied by 60.
			commandBinder.Bind<BeginUnlimitedLivesSignal>().To<BeginUnlimitedLives>().Pooled();
			commandBinder.Bind<BeginUnlimitedBoostSignal>().To<BeginUnlimitedBoost>().Pooled();
			commandBinder.Bind<UpdateUnlimitedLivesSignal>().To<UpdateUnlimitedLives>().Pooled();
			// SyncUser, SyncConfig, MediateView, DelayedExecution, HandleMatchEnd and
			// UpdateAdaptiveDifficulty are bound without Pooled(), so each dispatch of their
			// signals gets its own command instance.
			commandBinder.Bind<SyncUserSignal> ().To<SyncUser> ();
			commandBinder.Bind<SyncConfigSignal> ().To<SyncConfig> ();
			// HandleDeepLink, HandleFacebookLogin and HandleMatchEnd each dispatch SaveUserSignal
			// with one bool, which they name as save-only-if-logged-in.
			commandBinder.Bind<SaveUserSignal>().To<SaveUser>().Pooled();
			commandBinder.Bind<RefreshUserSignal>().To<RefreshUser>().Pooled();
			commandBinder.Bind<RefreshFromConfigSignal>().To<RefreshFromConfig>().Pooled();
			commandBinder.Bind<ResolveIdentityConflictSignal>().To<ResolveIdentityConflict>().Pooled();

			//Manager
			commandBinder.Bind<InitManagedViewsSignal> ().To<InitManagedViews>().Pooled();
			// HandleFacebookLogin dispatches this signal with the view event string "!ShowReward".
			commandBinder.Bind<ManagedViewEventSignal> ().To<HandleManagedViewEvent>().Pooled();
			commandBinder.Bind<MediateViewSignal> ().To<MediateView> ();
			commandBinder.Bind<DelayedExecutionSignal>().To<DelayedExecution>();

			//Game
			commandBinder.Bind<RestartLevelSignal>().To<RestartLevel>().Pooled();
			commandBinder.Bind<AdvanceToNextLevelSignal>().To<AdvanceToNextLevel>().Pooled();
			commandBinder.Bind<HandleGiveUpSignal>().To<HandleGiveUp>().Pooled();
			// HandleGiveUp reaches HandleMatchEnd by dispatching this signal with a Lost result
			// and a score of -1.
			commandBinder.Bind<HandleMatchEndSignal>().To<HandleMatchEnd>();
			commandBinder.Bind<UpdateAdaptiveDifficultySignal>().To<UpdateAdaptiveDifficulty>();
			commandBinder.Bind<LevelToObjectivesSignal>().To<LevelToObjectives>().Pooled();

			//Tracking
			commandBinder.Bind<TrackSignal>().To<Track>().Pooled();
			commandBinder.Bind<TrackFunnelSignal>().To<TrackFunnel>().Pooled();
			commandBinder.Bind<TrackComicSignal>().To<TrackComic>().Pooled();
			commandBinder.Bind<TrackAdImpressionSignal>().To<TrackAdImpression>().Pooled();
			commandBinder.Bind<TrackPaymentFunnelSignal>().To<TrackPaymentFunnel>().Pooled();
			commandBinder.Bind<TrackCollectionsSignal>().To<TrackCollections>().Pooled();
			commandBinder.Bind<TrackCurrencyTransactionSignal>().To<TrackCurrencyTransaction>().Pooled();
			commandBinder.Bind<GatherAppTrackingDataSignal>().To<GatherAppTrackingData>().Pooled();

			//Notifications
			commandBinder.Bind<SetNotificationsSignal>().To<SetNotifications>().Pooled();

			//Auto-Update
			commandBinder.Bind<RedirectToUpdateSiteSignal>().To<RedirectToUpdateSite>().Pooled();

			//Commerce
			commandBinder.Bind<PurchaseFinishedSignal>().To<HandlePurchaseFinished>().Pooled();
			commandBinder.Bind<BuyLivesSignal>().To<BuyLives>().Pooled();
			commandBinder.Bind<BuyExtraMovesSignal>().To<BuyExtraMoves>().Pooled();
			commandBinder.Bind<BuyExtraHealthSignal>().To<BuyExtraHealth>().Pooled();
			commandBinder.Bind<BuyClimberContinueSignal>().To<BuyClimberContinue>().Pooled();
			commandBinder.Bind<BuyBoostsSignal>().To<BuyBoosts>().Pooled();
			commandBinder.Bind<BuyCardPackSignal>().To<BuyCardPack>().Pooled();
			commandBinder.Bind<BuyCardSignal>().To<BuyCard>().Pooled();
			commandBinder.Bind<CheckForStarterPackSignal>().To<CheckForStarterPack>().Pooled();
			commandBinder.Bind<UnlockBoostsSignal>().To<UnlockBoosts>().Pooled();

			//GamePlay
			commandBinder.Bind<SetWorldAndLoadAsyncSignal>().To<SetWorldAndLoadAsync>().Pooled();
			commandBinder.Bind<StartLevelSignal>().To<StartLevel>().Pooled();
			// GetContentMissing dispatches this signal with a world index and a ReturnValue<bool>
			// and reads the value right after Dispatch returns, so CheckWorldAssetsAvailable has
			// to fill it before returning.
			commandBinder.Bind<CheckWorldAssetAvailableSignal>().To<CheckWorldAssetsAvailable>().Pooled();

			//MetaGame
			commandBinder.Bind<GetContentMissingSignal>().To<GetContentMissing>().Pooled();
			commandBinder.Bind<ShouldShowContentMissingSignal>().To<ShouldShowContentMissing>().Pooled();
			// GetContentMissing and GetAdSpinStatus report their results through an injected
			// ReturnValue that the caller passes with the signal.
			commandBinder.Bind<GetAdSpinStatusSignal>().To<GetAdSpinStatus>().Pooled();
			commandBinder.Bind<UpdateEventsSignal> ().To<UpdateEvents> ().Pooled();
			commandBinder.Bind<UpdateCardOffersSignal>().To<UpdateCardOffers>().Pooled();
			commandBinder.Bind<UpdateCollectionTimerSignal>().To<UpdateCollectionTimer>().Pooled();
			commandBinder.Bind<UpdateOffersSignal>().To<UpdateOffers>().Pooled();
			commandBinder.Bind<DecideWhatToDoAfterLastHurrahSignal>().To<DecideWhatToDoAfterLastHurrah>().Pooled();

			//First Session
			commandBinder.Bind<InitFirstSessionSignal>().To<InitFirstSession>().Pooled();
			commandBinder.Bind<ProcessSbsCommandSignal>().To<ProcessSbsCommand>().Pooled();

			//Highscore
			commandBinder.Bind<GetAllFriendsProgressSignal>().To<GetAllFriendProgressData>().Pooled();
			// GetFakeFriendsScores dispatches GetFakeFriendsProgressSignal with an empty list and
			// iterates it right afterwards, so the bound command has to fill that list during
			// dispatch.
			commandBinder.Bind<GetFakeFriendsProgressSignal>().To<GetFakeFriendsProgressData>().Pooled();
			commandBinder.Bind<GetFakeFriendsScoresSignal>().To<GetFakeFriendsScores>().Pooled();
			commandBinder.Bind<UpdateFakeFriendsProgressSignal>().To<UpdateFakeFriendsProgress>().Pooled();

			//Twitches
			commandBinder.Bind<UnlockTwitchesSignal>().To<UnlockTwitches>().Pooled();
			commandBinder.Bind<ScheduleDailyTwitchSignal>().To<ScheduleDailyTwitch>().Pooled();

			//Crosslinking
			commandBinder.Bind<ShouldShowInterstitialSignal>().To<ShouldShowInterstitial>().Pooled();
			commandBinder.Bind<ShowCrosslinkingInterstitialSignal>().To<ShowCrosslinkingInterstitial>().Pooled();

			//Deep link
			commandBinder.Bind<HandleDeepLinkSignal>().To<HandleDeepLink>().Pooled();

			//Collections
			commandBinder.Bind<HandleCollectiblesOnRoundEndSignal>().To<HandleCollectiblesOnRoundEnd>().Pooled();
			commandBinder.Bind<ClaimCollectionRewardsSignal>().To<ClaimCollectionRewards>().Pooled();
			commandBinder.Bind<AddCardToCollectionSignal>().To<AddCardToCollection>().Pooled();
			commandBinder.Bind<ShowCollectionsSignal>().To<ShowCollections>().Pooled();
			commandBinder.Bind<GetCollectionViewDataSignal>().To<GetCollectionViewData>().Pooled();

			//Facebook
			commandBinder.Bind<HandleFacebookLoginSignal>().To<HandleFacebookLogin>().Pooled();
			// Closes the timing mark opened at the start of Execute.
			Alsanor.Utils.Timer.MarkEnd();
		}
	}
}
