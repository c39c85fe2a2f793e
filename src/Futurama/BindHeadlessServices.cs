using Alsanor.Futurama.Model;
using Alsanor.Futurama.Service;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Futurama.Service.Headless;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Binds the placeholder services as cross-context singletons, so every context resolves the
    /// same instances.
    /// </summary>
    public class BindHeadlessServices : Command
    {
        public BindHeadlessServices() {}

        public override void Execute()
        {
            Bind<IConfigService, HeadlessConfigService>();
            Bind<ITickService, HeadlessTickService>();
            Bind<ITrackingService, HeadlessTrackingService>();
            Bind<IUserDataService, HeadlessUserDataService>();
            Bind<ILocalizationService, HeadlessLocalizationService>();
            Bind<IFacebookService, HeadlessFacebookService>();
            Bind<ITimeService, HeadlessTimeService>();
            Bind<ILoadingScreenService, HeadlessLoadingScreenService>();
            Bind<IToolTipService, HeadlessToolTipService>();
            // The achievements and the social sign-in, as on the scene's "Services" object: the
            // achievements stay pending while the player is signed out. They are stored where the
            // app's own start puts them.
            Alsanor.Utils.StoragePaths.Init();
            SocialIdentityService socialIdentity = AddToServices<ISocialIdentityService, SocialIdentityService>();
            socialIdentity.resolveIdentityConflict = injectionBinder.GetInstance<ResolveIdentityConflictSignal>();
            socialIdentity.socialIDLoginStatusChanged = injectionBinder.GetInstance<SocialIDLoginStatusChangedSignal>();
            // The platform's sign-in answers locally, with the device's player.
            DummyIdentityProvider identityProvider = new DummyIdentityProvider();
            identityProvider.SetPassport("local-player", "Player");
            socialIdentity.identityProvider = identityProvider;
            AddToServices<IAchievementsService, AchievementsService>();
            Bind<IAssetService, HeadlessAssetService>();
            Bind<ICDNContentService, HeadlessCDNContentService>();
            Bind<INotificationService, HeadlessNotificationService>();
            Bind<INativeShareService, HeadlessNativeShareService>();
            injectionBinder.Bind<IAudioService>().To<HeadlessAudioService>().ToSingleton().CrossContext();
            injectionBinder.GetInstance<ILoadingScreenService>().onLoadingScreenActivated = injectionBinder.GetInstance<LoadingScreenActivatedSignal>();

            // The tracking component the store and the interstitials on the scene's "Services"
            // object report to; the app's own tracking calls go to the headless service above.
            TrackingService tracking = GameObject.FindGameObjectWithTag("Services").AddComponent<TrackingService>();
            tracking.gatherAppTrackingData = injectionBinder.GetInstance<GatherAppTrackingDataSignal>();

            // The store, as on the scene's "Services" object, through the in-app purchase stand-in.
            PaymentService payment = AddToServices<IPaymentService, PaymentService>();
            payment.supportedCharacterAsset = new TextAsset(string.Empty);
            payment.paymentServiceStatusChangedSignal = injectionBinder.GetInstance<PaymentServiceStatusChangedSignal>();
            payment.purchaseFinishedSignal = injectionBinder.GetInstance<PurchaseFinishedSignal>();

            // Rewarded video, as on the scene's "Services" object, through the Fyber stand-in.
            VideoAdsService videoAds = AddToServices<IVideoAdsService, VideoAdsService>();
            videoAds.videoAdsStatusUpdatedSignal = injectionBinder.GetInstance<VideoAdsStatusUpdatedSignal>();

            // The Twitcher feed's store, as on the scene's "Services" object: the feed on disk and
            // in the key-value store stand-in.
            TwitcherFeedDataService twitcherFeed = AddToServices<ITwitcherFeedDataService, TwitcherFeedDataService>();
            twitcherFeed.feed = injectionBinder.GetInstance<ITwitcherUserFeed>();

            // The screen's orientation, as on the scene's "Services" object: it reads the engine
            // stand-in's Screen.orientation.
            AddToServices<IScreenOrientationService, ScreenOrientationService>();

            // Cached images (friends' pictures), as on the scene's "Services" object.
            AddToServices<IImageCachingService, ImageCachingService>();

            // The interstitials, as on the scene's "Services" object, through the MoPub stand-in.
            AddToServices<IInterstitialsService, InterstitialsService>();
            AddToServices<ICrosslinkingInterstitialsService, CrosslinkingInterstitialsService>().user = injectionBinder.GetInstance<IUser>();

            // The app's life cycle, which the interstitials require on the scene's "Services"
            // object: the engine's pause, resume and quit reach it. Resuming syncs the server's
            // commands and, once signed in to the back end, the user and the config.
            LifeCycleService lifeCycle = GameObject.FindGameObjectWithTag("Services").GetComponent<LifeCycleService>();
            injectionBinder.Bind<ILifeCycleService>().ToValue(lifeCycle).CrossContext();
            lifeCycle.awakeFromBackgroundSignal = injectionBinder.GetInstance<AwakeFromBackgroundSignal>();
            lifeCycle.goToBackgroundSignal = injectionBinder.GetInstance<GoToBackgroundSignal>();
            AddToServices<ICommandBucketService, CommandBucketService>();
            AddToServices<ISbsCoreService, SbsCoreService>().syncUser = injectionBinder.GetInstance<SyncUserSignal>();

            // Must follow the bindings, since GetInstance resolves ITickService through them and
            // creates the singleton here.
            var tickService = injectionBinder.GetInstance<ITickService>();
            tickService.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
        }

        private void Bind<TInterface, TService>()
        {
            injectionBinder.Bind<TInterface>().To<TService>().ToSingleton().CrossContext();
        }

        /// <summary>
        /// A service component on the scene's "Services" object, bound cross-context.
        /// </summary>
        private TService AddToServices<TInterface, TService>() where TService : Component
        {
            TService service = GameObject.FindGameObjectWithTag("Services").AddComponent<TService>();
            injectionBinder.Bind<TInterface>().ToValue(service).CrossContext();
            return service;
        }
    }
}
