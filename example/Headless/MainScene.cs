using Alsanor.Futurama;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Headless
{
    /// <summary>
    /// Unity's part for the app's own start: the loading scene's LoadingHandler, then the objects
    /// the "Main" scene holds (the "Services" object with the service components, the loading
    /// screen, and the AppView with its Twitcher banner, the UI root the screens open under and
    /// the UI camera, tagged UICamera, that draws them).
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// Starts the loading scene and, once it loads "Main", builds the main scene, whose config
        /// service fetches its configs as on a phone.
        /// </summary>
        public static AppView Load(float frameTime)
        {
            bool mainLoaded = false;
            UnityAction<Scene, LoadSceneMode> loaded = (scene, mode) => mainLoaded |= scene.name == "Main";
            SceneManager.sceneLoaded += loaded;
            new GameObject("LoadingHandler").AddComponent<LoadingHandler>();
            for (int i = 0; i < 300 && !mainLoaded; i++)
            {
                FrameLoop.Step(frameTime);
            }
            SceneManager.sceneLoaded -= loaded;
            return Build();
        }

        // Built inactive, so every Awake runs once all components exist, as a scene loads.
        private static AppView Build()
        {
            var services = new GameObject("Services");
            services.tag = "Services";
            services.SetActive(false);
            Placeholders.Add<PrefabService>(services);
            Placeholders.Add<ConfigService>(services).fetchConfigFromServer = true;
            Placeholders.Add<TimeService>(services);
            Placeholders.Add<SbsCoreService>(services);
            Placeholders.Add<FacebookService>(services);
            Placeholders.Add<TrackingService>(services);
            Placeholders.Add<UserDataService>(services);
            Placeholders.Add<CommandBucketService>(services);
            Placeholders.Add<TwitcherFeedDataService>(services);
            Placeholders.Add<LocalizationService>(services);
            Placeholders.Add<AudioService>(services);
            Placeholders.Add<AchievementsService>(services);
            Placeholders.Add<CDNService>(services);
            Placeholders.Add<CDNContentService>(services);
            Placeholders.Add<ImageCachingService>(services);
            Placeholders.Add<ScreenOrientationService>(services);
            Placeholders.Add<LifeCycleService>(services);
            var loadingScreen = Placeholders.Add<LoadingScreenService>(services);
            Placeholders.Add<InterstitialsService>(services);
            Placeholders.Add<CrosslinkingInterstitialsService>(services);
            Placeholders.Add<TickService>(services);
            Placeholders.Add<AssetService>(services);
            Placeholders.Add<PaymentService>(services);
            Placeholders.Add<VideoAdsService>(services);
            Placeholders.Add<HelpshiftService>(services);
            Placeholders.Add<SocialIdentityService>(services);
            Placeholders.Add<FriendScoresService>(services);
            var spinner = new GameObject("LoadingScreen");
            spinner.transform.SetParent(services.transform, false);
            loadingScreen.loadingSpinnerScreen = Placeholders.Add<LoadingScreenView>(spinner);
            services.SetActive(true);

            var app = new GameObject("App");
            app.SetActive(false);
            var appView = app.AddComponent<AppView>();
            var notification = new GameObject("TwitcherNotification");
            notification.transform.SetParent(app.transform, false);
            appView.twitcherNotificationView = Placeholders.Add<TwitcherNotificationView>(notification);
            // The banner's panel shows only while a twitch is shown.
            appView.twitcherNotificationView.notificationPanel.SetActive(false);
            var uiRoot = new GameObject("UIRoot");
            uiRoot.transform.SetParent(app.transform, false);
            uiRoot.AddComponent<UGUIRootView>();
            var uiCamera = new GameObject("UICamera");
            uiCamera.tag = "UICamera";
            uiCamera.transform.SetParent(app.transform, false);
            uiCamera.AddComponent<Camera>();
            app.SetActive(true);
            return appView;
        }
    }
}
