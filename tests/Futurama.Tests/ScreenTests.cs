using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using Headless;
using UnityEngine;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Each screen a job reaches: the flow shows it, its view is mediated, its mediator fills it,
    /// and its button sends the screen's event or signal. The screens' prefabs are not written, so
    /// each screen is a ManagedView whose layout is a small view of the screen's interface, placed
    /// under a root view as a prefab the scene holds.
    /// </summary>
    public class ScreenTests
    {
        [Fact]
        public void ALevelNodeOnTheWorldMapShowsTheUsersStarsAndStartsAfterTheDelayOnlyWhenUnlocked()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.SetScore(0, 0, 100);
            user.SetStars(0, 0, 2);
            var map = Place<WorldMapLayout>(host, "WorldMap");
            var started = new List<int>();
            host.app.GetInstance<StartLevelSignal>().AddListener(started.Add);

            host.Run("event !ShowWorldMap");

            var view = (WorldMapLayout)map.currentView;
            Assert.Equal(host.app.GetInstance<ILevelDataProvider>().currentWorldId, view.worldId);
            Assert.Equal(new[] { 2, 0 }, view.levelNodeVOs.Take(2).Select(node => node.starsAmount));
            Assert.Equal(new[] { true, true, false }, view.levelNodeVOs.Take(3).Select(node => node.isUnlocked));

            view.Click(2);
            host.Run("30");
            Assert.Empty(started);

            view.Click(1);
            Assert.Empty(started);
            host.Run("30");
            Assert.Equal(new[] { 1 }, started);
            Assert.StartsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void TheMetaMapListsTheWorldsWithTheUsersStarsAndItsLevelChoiceStartsOnlyUnlockedLevels()
        {
            var host = Game.Start();
            host.app.GetInstance<IUser>().SetScore(0, 0, 100);
            host.app.GetInstance<IUser>().SetStars(0, 0, 3);
            var started = new List<int>();
            host.app.GetInstance<StartLevelSignal>().AddListener(started.Add);
            var view = new MetaMapScreen();

            host.app.GetInstance<MediateViewSignal>().Dispatch(view);

            Assert.Equal(3, view.worlds[0].stars[0]);
            Assert.Equal(3, view.worlds[0].currentStars);
            view.onLevelSelected(0, 5);
            Assert.Empty(started);
            view.onLevelSelected(0, 1);
            Assert.Equal(new[] { 1 }, started);
        }

        [Fact]
        public void WithoutLivesPlayOpensTheAddLivesScreenWhoseCloseButtonGoesBack()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 4);
            var user = host.app.GetInstance<IUser>();
            user.lives = 0;
            user.nextLifeAt = Alsanor.ThreadSafe.Time.EpochTime() + 600;
            // Level 4 opens with an unseen comic, so it starts through the start screen.
            host.Run("start level 4");
            var uiFlow = host.app.GetInstance<IUIFlow>();
            string withStart = uiFlow.screenStack;
            Assert.EndsWith("/Start", withStart);

            host.Run("press OnStart");

            Assert.Equal(withStart + "/AddLives", uiFlow.screenStack);
            Assert.Null(host.game);

            host.Run("press OnClose");

            Assert.Equal(withStart, uiFlow.screenStack);
        }

        /// <summary>
        /// The screen as a prefab placed under the app's root view, as the scene would hold it: a
        /// ManagedView with the layout as its portrait prefab. The flow mediates it when it shows
        /// the screen; its layout is then the screen's currentView.
        /// </summary>
        internal static ManagedView Place<T>(Host host, string screenId) where T : WireableView
        {
            return Place(host, screenId, new GameObject(screenId + "Layout").AddComponent<T>());
        }

        private static ManagedView Place(Host host, string screenId, WireableView layout)
        {
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var root = (uiFlow.uiRootViews ?? new IUIRootView[0]).OfType<Root>().FirstOrDefault();
            if (root == null)
            {
                root = new Root();
                uiFlow.uiRootViews = new IUIRootView[] { root };
            }
            var screen = new GameObject(screenId).AddComponent<ManagedView>();
            screen._portraitScreen = layout;
            root.attachedPrefabs[uiFlow.screens[screenId].prefabId] = screen;
            return screen;
        }

        private static List<string> Events(Host host)
        {
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);
            return events;
        }

        private class Root : IUIRootView
        {
            private readonly Dictionary<string, IMediatableView> _prefabs = new Dictionary<string, IMediatableView>();

            public UIScreenTypeId rootType { get { return UIScreenTypeId.UGUI; } }
            public IDictionary<string, IMediatableView> attachedPrefabs { get { return _prefabs; } }
            public IMediatableView CreateSubView(string prefabId) { return null; }
        }

        private class WorldMapLayout : WireableView, IWorldMapView
        {
            public event Action<int> onLevelClicked = i => { };
            public event Action onShipReachedTarget = () => { };
            public event Action onWorldMapLoadComplete = () => { };
            public event Action onNextWorldReached = () => { };
            public event Action onPreviousWorldReached = () => { };

            public string worldId;

            public void Click(int index) { onLevelClicked(index); }

            public string worldContentPath { get; set; }
            public WorldMapView.FlightAnimation flightAnimation { get; set; }
            public bool nextWorldIsUnlocked { get; set; }
            public int startLevel { get; set; }
            public int highestPlayableLevel { get; set; }
            public bool levelJustGotWon { get; set; }
            public bool inputEnabled { set { } }
            public LevelNodeVO[] levelNodeVOs { get; set; }
            public bool showSpaceship { get; set; }
            public List<FriendProgressData> friendsData { get; set; }
            public float flightAnimationDelay { set { } }
            public bool isAnimatingUnlock { get; set; }
            public void Init(string worldId, int worldIndex, ShipId shipSkin) { this.worldId = worldId; }
            public void SetOrientation(ScreenOrientation orientation) { }
        }

        private class MetaMapScreen : IMetaMapView
        {
            public event Action<IMediatableView> mediate = v => { };
            public event Action cleanUp = () => { };
            public Action<int> onWorldSelected = i => { };
            public Action<int, int> onLevelSelected = (w, l) => { };
            public event Action onWorldUnfold = () => { };
            public event Action onEnable = () => { };

            public List<MetaMapMediator.WorldInfo> worlds;

            event Action<int> IMetaMapView.onWorldSelected { add { onWorldSelected += value; } remove { onWorldSelected -= value; } }
            event Action<int, int> IMetaMapView.onLevelSelected { add { onLevelSelected += value; } remove { onLevelSelected -= value; } }

            public string viewId { get; set; }
            public List<MetaMapMediator.WorldInfo> worldInfos { set { worlds = value; } }
            public string buttonText { set { } }
            public string buttonLockedText { set { } }
            public string comingSoonText { set { } }
            public string masteredText { set { } }
            public List<List<FriendProgressData>> friendsData { set { } }
            public void Refresh() { }
            public void Mediate(IMediatableView view) { mediate(view); }
            public void Remove() { cleanUp(); }
            public Type GetViewType() { return GetType(); }
        }

        private class StartLayout : WireableView, IStartView
        {
            public event Action onStart = () => { };
            public event Action onCancel = () => { };

            public string title;
            public List<ObjectiveProgress> objectives;

            public void Play() { onStart(); }

            public float collectionShowDuration { set { } }
            public string titleText { set { title = value; } }
            public string buttonText { set { } }
            public string faceBookDescriptionText { set { } }
            public void SetStars(int stars) { }
            public void SetFriendTargetScore(Sprite sprite, string text) { }
            public void SetStarTarget(int currentStars, string text) { }
            public void SetNoTarget() { }
            public void SetObjectives(List<ObjectiveProgress> objectives, string description) { this.objectives = objectives; }
            public void SetCharacter(string name, string nameTranslation, string skin) { }
            public void SetWorld(string world) { }
            public void SetBossCharacter(string bossCharacter, string nameTranslation) { }
            public void SetFacebookButtonActive(bool active) { }
            public void SetEventSticker(EventTypeId eventId) { }
            public void SetCollectiblesState(bool active, DateTime endTime) { }
            public void InitCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService) { }
        }
    }
}
