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
			Bind<ILocalizationService, LocalizationService>(services);
			Bind<IAudioService, AudioService>(services);
			Bind<ICDNContentService, CDNContentService>(services);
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

			HelpshiftService helpshift = Bind<IHelpshiftService, HelpshiftService>(services);
			helpshift.helpshiftNotificationCountUpdatedSignal = injectionBinder.GetInstance<HelpshiftNotificationCountUpdatedSignal>();

			BindCommonServices(services).identityProvider = new Alsanor.Services.Identity.SocialPlatformIdentityProvider();
		}

		/// <summary>
		/// The service components the headless start's "Services" object holds too, bound and handed
		/// their signals alike: the server's commands, achievements, cached images, the screen's
		/// orientation, the interstitials, the app's life cycle, the back end's core, rewarded video,
		/// the Twitcher feed's store and the social sign-in, whose identity provider the caller gives.
		/// </summary>
		protected SocialIdentityService BindCommonServices(GameObject services)
		{
			Bind<ICommandBucketService, CommandBucketService>(services);
			Bind<IAchievementsService, AchievementsService>(services);
			Bind<IImageCachingService, ImageCachingService>(services);
			Bind<IScreenOrientationService, ScreenOrientationService>(services);
			Bind<IInterstitialsService, InterstitialsService>(services);

			LifeCycleService lifeCycle = Bind<ILifeCycleService, LifeCycleService>(services);
			lifeCycle.awakeFromBackgroundSignal = injectionBinder.GetInstance<AwakeFromBackgroundSignal>();
			lifeCycle.goToBackgroundSignal = injectionBinder.GetInstance<GoToBackgroundSignal>();

			SbsCoreService sbsCore = Bind<ISbsCoreService, SbsCoreService>(services);
			sbsCore.syncUser = injectionBinder.GetInstance<SyncUserSignal>();

			VideoAdsService videoAds = Bind<IVideoAdsService, VideoAdsService>(services);
			videoAds.videoAdsStatusUpdatedSignal = injectionBinder.GetInstance<VideoAdsStatusUpdatedSignal>();

			TwitcherFeedDataService twitcherFeed = Bind<ITwitcherFeedDataService, TwitcherFeedDataService>(services);
			twitcherFeed.feed = injectionBinder.GetInstance<ITwitcherUserFeed>();

			SocialIdentityService socialIdentity = Bind<ISocialIdentityService, SocialIdentityService>(services);
			socialIdentity.resolveIdentityConflict = injectionBinder.GetInstance<ResolveIdentityConflictSignal>();
			socialIdentity.socialIDLoginStatusChanged = injectionBinder.GetInstance<SocialIDLoginStatusChangedSignal>();
			return socialIdentity;
		}

		protected TService Bind<TInterface, TService>(GameObject services) where TService : Component
		{
			TService service = services.GetComponent<TService>();
			injectionBinder.Bind<TInterface>().ToValue(service).CrossContext();
			return service;
		}
	}
}
