using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// First sync init command of the app. Binds the service components of the scene's "Services"
	/// object by their interfaces, as cross-context values, so every context gets the same
	/// instances. Then hands the services the models and signals they only have setters for.
	/// </summary>
	public class BindServices : Command
	{
		public override void Execute()
		{
			GameObject services = GameObject.FindGameObjectWithTag("Services");

			Bind<IConfigService, ConfigService>(services);
			Bind<ITimeService, TimeService>(services);
			Bind<IUserDataService, UserDataService>(services);
			Bind<ICommandBucketService, CommandBucketService>(services);
			Bind<ILocalizationService, LocalizationService>(services);
			Bind<IAudioService, AudioService>(services);
			Bind<IAchievementsService, AchievementsService>(services);
			Bind<ICDNContentService, CDNContentService>(services);
			Bind<IImageCachingService, ImageCachingService>(services);
			Bind<IScreenOrientationService, ScreenOrientationService>(services);
			Bind<IInterstitialsService, InterstitialsService>(services);
			Bind<ICrosslinkingInterstitialsService, CrosslinkingInterstitialsService>(services).user = injectionBinder.GetInstance<IUser>();
			// The platform's local notifications and share sheet, and the tooltips, are not in the
			// scene: their headless stand-ins serve.
			injectionBinder.Bind<INotificationService>().To<Service.Headless.HeadlessNotificationService>().ToSingleton().CrossContext();
			injectionBinder.Bind<INativeShareService>().To<Service.Headless.HeadlessNativeShareService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IToolTipService>().To<Service.Headless.HeadlessToolTipService>().ToSingleton().CrossContext();

			TickService tick = Bind<ITickService, TickService>(services);
			tick.timeTicker = injectionBinder.GetInstance<ITimeTicker>();
			tick.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
			tick.slowUpdateSignal = injectionBinder.GetInstance<SlowUpdateSignal>();

			LifeCycleService lifeCycle = Bind<ILifeCycleService, LifeCycleService>(services);
			lifeCycle.awakeFromBackgroundSignal = injectionBinder.GetInstance<AwakeFromBackgroundSignal>();
			lifeCycle.goToBackgroundSignal = injectionBinder.GetInstance<GoToBackgroundSignal>();

			SbsCoreService sbsCore = Bind<ISbsCoreService, SbsCoreService>(services);
			sbsCore.syncUser = injectionBinder.GetInstance<SyncUserSignal>();

			LoadingScreenService loading = Bind<ILoadingScreenService, LoadingScreenService>(services);
			loading.onLoadingScreenActivated = injectionBinder.GetInstance<LoadingScreenActivatedSignal>();
			loading.uiTransitionState = injectionBinder.GetInstance<IUITransitionState>();

			TrackingService tracking = Bind<ITrackingService, TrackingService>(services);
			tracking.gatherAppTrackingData = injectionBinder.GetInstance<GatherAppTrackingDataSignal>();

			AssetService asset = Bind<IAssetService, AssetService>(services);
			asset.cdnConfig = injectionBinder.GetInstance<ICDNConfig>();

			FacebookService facebook = Bind<IFacebookService, FacebookService>(services);
			facebook.handleFacebookLoginSignal = injectionBinder.GetInstance<HandleFacebookLoginSignal>();

			PaymentService payment = Bind<IPaymentService, PaymentService>(services);
			payment.paymentServiceStatusChangedSignal = injectionBinder.GetInstance<PaymentServiceStatusChangedSignal>();
			payment.purchaseFinishedSignal = injectionBinder.GetInstance<PurchaseFinishedSignal>();

			VideoAdsService videoAds = Bind<IVideoAdsService, VideoAdsService>(services);
			videoAds.videoAdsStatusUpdatedSignal = injectionBinder.GetInstance<VideoAdsStatusUpdatedSignal>();

			HelpshiftService helpshift = Bind<IHelpshiftService, HelpshiftService>(services);
			helpshift.helpshiftNotificationCountUpdatedSignal = injectionBinder.GetInstance<HelpshiftNotificationCountUpdatedSignal>();

			SocialIdentityService socialIdentity = Bind<ISocialIdentityService, SocialIdentityService>(services);
			socialIdentity.resolveIdentityConflict = injectionBinder.GetInstance<ResolveIdentityConflictSignal>();
			socialIdentity.socialIDLoginStatusChanged = injectionBinder.GetInstance<SocialIDLoginStatusChangedSignal>();
			socialIdentity.identityProvider = new Alsanor.Services.Identity.SocialPlatformIdentityProvider();

			TwitcherFeedDataService twitcherFeed = Bind<ITwitcherFeedDataService, TwitcherFeedDataService>(services);
			twitcherFeed.feed = injectionBinder.GetInstance<ITwitcherUserFeed>();
		}

		private TService Bind<TInterface, TService>(GameObject services) where TService : Component
		{
			TService service = services.GetComponent<TService>();
			injectionBinder.Bind<TInterface>().ToValue(service).CrossContext();
			return service;
		}
	}
}
