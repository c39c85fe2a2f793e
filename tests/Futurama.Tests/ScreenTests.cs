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
        public void TheWonScreenShowsTheRoundsStarsAndItsNextButtonAdvancesToTheMap()
        {
            var host = Game.Start();
            var won = Place<WonLayout>(host, "Won");
            var advanced = new List<string>();
            host.app.GetInstance<AdvanceToNextLevelSignal>().AddListener((screen, autoStart) => advanced.Add(screen + " " + autoStart));
            Play.WinLevel(host, 1);

            var view = (WonLayout)won.currentView;
            Assert.True(view.stars > 0);
            Assert.Equal(host.app.GetInstance<IUser>().GetStars(0, 0), view.stars);
            Assert.NotNull(view.title);

            view.Next();
            host.Run("30");

            Assert.Equal(new[] { "Won True" }, advanced);
            Assert.Equal(1, host.app.GetInstance<ILevelDataProvider>().currentLevelIndex);
            Assert.Equal("WorldMap+AppHUD", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void TheExtraMovesScreenOffersThePackageAndItsContinueButtonGivesUpToTheLostScreen()
        {
            var host = Game.Start();
            var extraMoves = Place<ExtraMovesLayout>(host, "ExtraMoves");
            var events = Events(host);
            Play.LoseOnMoves(host);

            var view = (ExtraMovesLayout)extraMoves.currentView;
            Assert.Equal(host.app.GetInstance<IPricing>().GetPostGamePackage(0).price.ToString(), view.price);
            Assert.NotEmpty(view.objectives);

            view.Continue();
            host.Run("60");

            Assert.Contains("ExtraMoves!Quit", events);
            Assert.Contains("!ContinueToLost", events);
            Assert.EndsWith("/Lost", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void TheLostScreenShowsTheObjectivesAndItsQuitButtonLeavesForTheMap()
        {
            var host = Game.Start();
            var lost = Place<LostLayout>(host, "Lost");
            var events = Events(host);
            Play.LoseOnMoves(host);
            host.Run("event ExtraMoves!Quit");
            host.app.GetInstance<HandleGiveUpSignal>().Dispatch();
            host.Run("event !ContinueToLost");

            var view = (LostLayout)lost.currentView;
            Assert.NotNull(view.title);
            Assert.NotEmpty(view.objectives);

            view.Quit();
            host.Run("30");

            Assert.Contains("Lost!Quit", events);
            Assert.Equal("WorldMap+AppHUD", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void TheStartScreenShowsTheLevelAndItsPlayButtonStartsTheRound()
        {
            var host = Game.Start();
            var start = Place<StartLayout>(host, "Start");
            var events = Events(host);
            // Level 4 opens with an unseen comic, so it starts through the start screen.
            host.Run("start level 4");

            var view = (StartLayout)start.currentView;
            Assert.NotNull(view.title);
            Assert.NotEmpty(view.objectives);

            view.Play();
            host.Run("30");

            Assert.Contains("!Start", events);
            Assert.StartsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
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

        [Fact]
        public void TheClimberContinueScreenShowsThePriceAndItsBuyButtonClearsTheClimberAndPlaysOn()
        {
            // The climbers level, with a climber brought to the top by the next move, as in
            // MechanicTests.AClimberThatReachesTheTopLosesTheRound.
            var host = Mechanic.Start(5);
            var prefab = new GameObject("ClimberContinueLayout").AddComponent<ClimberContinueView>();
            prefab.titleLabel = Label(prefab);
            prefab.callToActionLabel = Label(prefab);
            prefab.buttonBuyContinueLabel = Label(prefab);
            prefab.buttonBuyContinuePriceLabel = Label(prefab);
            prefab.buttonContinueLabel = Label(prefab);
            var screen = Place(host, "ClimberContinue", prefab);
            var events = Events(host);
            var board = host.game.GetInstance<IBoard>();
            int climber = board.FindItemIndicesWithComponent(LayerId.Items, CId.Climbing)[0];
            int top = board.GetGridX(climber) + board.width;
            board.SwapItems(LayerId.Items, climber, top);
            var move = Mechanic.ArrangeMove(host, cell => board.GetGridY(cell) > 4);
            board.GetItemAt(LayerId.Items, top).PreventComponent(CId.ItemColor);
            var user = host.app.GetInstance<IUser>();
            int price = host.app.GetInstance<IPricing>().climberContinuePrice;
            user.currency = price;
            host.Run("swap " + move.move.origin + " " + move.move.target);
            Mechanic.Screen(host, "/ClimberContinue");

            var view = (ClimberContinueView)screen.currentView;
            Assert.Equal(price.ToString(), view.buttonBuyContinuePriceLabel.text);
            Assert.NotNull(view.titleLabel.text);

            Assert.NotEmpty(host.game.GetInstance<IClimber>().climbersReachedTop);
            view.OnBuyContinue();
            host.Run("60");

            Assert.Contains("!Resume", events);
            Assert.Equal(0, user.currency);
            Assert.Empty(host.game.GetInstance<IClimber>().climbersReachedTop);
            Assert.EndsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(PhaseType.ReceivingInput, host.game.GetInstance<IGamePhases>().currentType);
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

        /// <summary>
        /// A label in the layout's tree, so the layout's copy gets its own.
        /// </summary>
        private static TMPro.TextMeshProUGUI Label(Component layout)
        {
            var label = new GameObject("Label").AddComponent<TMPro.TextMeshProUGUI>();
            label.transform.SetParent(layout.transform, false);
            return label;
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

        private class RoundEndLayout : WireableView
        {
            public string title;
            public IList<ObjectiveProgress> objectives;

            public string titleText { set { title = value; } }
            public string bubbleText { set { } }
            public string faceBookDescriptionText { set { } }
            public void SetWorld(string world) { }
            public void SetFacebookButtonActive(bool active) { }
            public void SetCharacter(string name, string nameTranslation, string skin, string expression) { }
            public void SetupCollectibles(CollectiblesProgressView.ViewData data, IAudioService audioService) { }
            public void SetCollectiblesActive(bool active, bool lockButtons, bool visible = false) { }
            public void AnimateProgressBarFillUp() { }
            public void SetParticleEmitter(bool active) { }
            public void SetAnimationBool(string property, bool value) { }
            public void InitProgress(IList<ObjectiveProgress> progress, bool animate, bool blackholeActive = false) { }
            public void ShowCollectibles(bool animate, float delay) { }
        }

        private class WonLayout : RoundEndLayout, IWonView
        {
            public event Action onNext = () => { };
            public event Action onRetry = () => { };
            public event Action onQuit = () => { };
            public event Action onCollections = () => { };

            public int stars = -1;

            public void Next() { onNext(); }

            public string nextButtonText { set { } }
            public void SetStars(int value, bool animate) { stars = value; }
            public void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars) { }
        }

        private class LostLayout : RoundEndLayout, ILostView
        {
            public event Action onRetry = () => { };
            public event Action onQuit = () => { };
            public event Action onCollections = () => { };

            public void Quit() { onQuit(); }

            public string buttonText { set { } }
            public string bodyText { set { } }
            public void InitIcons(IList<ObjectiveProgress> progress) { objectives = progress; }
            public void SetObjectivesActive(bool active) { }
        }

        private class ExtraMovesLayout : WireableView, IExtraMovesView
        {
            public event Action onBuyMoves = () => { };
            public event Action onContinue = () => { };
            public event Action onShowOffer = () => { };

            public string price;
            public IList<ObjectiveProgress> objectives;

            public void Continue() { onContinue(); }

            public string buttonBuyMovesText { set { } }
            public string buttonBuyMovesPriceText { set { price = value; } }
            public string buttonContinueText { set { } }
            public string descriptionText { set { } }
            public bool offerAviable { set { } }
            public string offerType { set { } }
            public void Init(string titleText, string missingText, string captionText, IList<ObjectiveProgress> progress, IList<BoostType> boostTypes, bool eventActive) { objectives = progress; }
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
