using Alsanor.Futurama;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Headless
{
    /// <summary>
    /// Unity's part for the app's own start: the loading scene's LoadingHandler, then the objects
    /// the "Main" scene holds (the "Services" object with the service components, the loading
    /// screen, and the AppView with its Twitcher banner). Prefabs and art are not here, so the
    /// scene holds no screens.
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// Starts the loading scene and, once it loads "Main", builds the main scene, whose config
        /// service fetches its configs as on a phone.
        /// </summary>
        public static AppView Load(string configsFolder, float frameTime)
        {
            new GameObject("LoadingHandler").AddComponent<LoadingHandler>();
            for (int i = 0; i < 300 && SceneManager.sceneCount == 0; i++)
            {
                FrameLoop.Step(frameTime);
            }
            return Build();
        }

        // Built inactive, so every Awake runs once all components exist, as a scene loads.
        private static AppView Build()
        {
            var services = new GameObject("Services");
            services.tag = "Services";
            services.SetActive(false);
            services.AddComponent<PrefabService>();
            services.AddComponent<ConfigService>().fetchConfigFromServer = true;
            services.AddComponent<TimeService>();
            services.AddComponent<SbsCoreService>();
            services.AddComponent<FacebookService>();
            services.AddComponent<TrackingService>();
            services.AddComponent<UserDataService>();
            services.AddComponent<CommandBucketService>();
            services.AddComponent<TwitcherFeedDataService>();
            services.AddComponent<LocalizationService>();
            services.AddComponent<AudioService>();
            services.AddComponent<AchievementsService>();
            services.AddComponent<CDNService>();
            services.AddComponent<CDNContentService>();
            services.AddComponent<ImageCachingService>();
            services.AddComponent<ScreenOrientationService>();
            services.AddComponent<LifeCycleService>();
            var loadingScreen = services.AddComponent<LoadingScreenService>();
            services.AddComponent<InterstitialsService>();
            services.AddComponent<CrosslinkingInterstitialsService>();
            services.AddComponent<TickService>();
            services.AddComponent<AssetService>();
            services.AddComponent<PaymentService>();
            services.AddComponent<VideoAdsService>();
            services.AddComponent<HelpshiftService>();
            services.AddComponent<SocialIdentityService>();
            services.AddComponent<FriendScoresService>();
            var spinner = new GameObject("LoadingScreen");
            spinner.transform.SetParent(services.transform, false);
            loadingScreen.loadingSpinnerScreen = spinner.AddComponent<LoadingScreenView>();
            loadingScreen.loadingSpinnerScreen.animator = spinner.AddComponent<Animator>();
            services.SetActive(true);

            var app = new GameObject("App");
            app.SetActive(false);
            var appView = app.AddComponent<AppView>();
            var notification = new GameObject("TwitcherNotification");
            notification.transform.SetParent(app.transform, false);
            appView.twitcherNotificationView = notification.AddComponent<TwitcherNotificationView>();
            app.SetActive(true);
            return appView;
        }
    }
}
