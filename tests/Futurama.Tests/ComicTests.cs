using System;
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using UnityEngine;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Comics before and after a level (configs/worlds.json: level 4 of world 0 has both) and the
    /// story book screen. Headless views create no screens, so the comic screen's own part (playing
    /// the comic, setting its seen marker, then calling uiState.comic.callback) is done here as
    /// ComicMediator does it.
    /// </summary>
    public class ComicTests
    {
        private const int ComicLevel = 3;

        [Fact]
        public void ALevelWithAnUnseenComicStartsThroughTheComicAndOnceSeenLoadsTheGameDirectly()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var user = host.app.GetInstance<IUser>();
            Comic comic = World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelStart);

            host.Run("start level 4");

            Assert.Equal("AppHUD/Start", uiFlow.screenStack);
            Assert.Null(host.game);

            user.progressMarkers.Add(0, comic);
            host.Run("start level 4");

            Assert.NotNull(host.game);
            Assert.StartsWith("Game", uiFlow.screenStack);
        }

        [Fact]
        public void AWonLevelWithAnUnseenComicShowsItAndTheComicsEndGoesOnWithTheRoundEnd()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var uiState = host.app.GetInstance<IUIState>();
            StartComicLevelWithItsStartComicSeen(host);

            host.app.GetInstance<IGame>().wonBannerFinished = true;
            host.Run("signal DecideWhatToDoAfterLastHurrah");

            Assert.Equal("Game/Comic", uiFlow.screenStack);
            Assert.Same(World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelWon), uiState.comic.comicData);
            Assert.Equal(UIState.Comic.Source.Game, uiState.comic.source);

            uiState.comic.callback();
            host.Run("1");

            Assert.Equal("Game/BoostGift", uiFlow.screenStack);
        }

        [Fact]
        public void WithTheStoryDisabledAWonLevelSkipsItsComic()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(e => events.Add(e));
            StartComicLevelWithItsStartComicSeen(host);
            host.app.GetInstance<IUser>().hasStoryEnabled = false;

            host.app.GetInstance<IGame>().wonBannerFinished = true;
            host.Run("signal DecideWhatToDoAfterLastHurrah");

            Assert.DoesNotContain("!DisplayComic", events);
            Assert.Equal("Game/BoostGift", uiFlow.screenStack);
        }

        [Fact]
        public void TheStoryBookOpensFromTheMapAndClosesBackToIt()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            host.Run("event !ShowWorldMap");
            string map = uiFlow.screenStack;

            host.Run("event !StoryBook");
            Assert.Equal("StoryBook", uiFlow.screenStack);

            host.Run("event !Close");
            Assert.Equal(map, uiFlow.screenStack);
        }

        [Fact]
        public void TheStoryBookListsAComicLockedUntilItsLevelIsPlayedThenToPlay()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            StoryBookScreen book = null;
            TestUIRoot.Install(host, "Prefabs/UI/StoryBook", () => book = TestUIRoot.NewLayout<StoryBookScreen>());
            host.Run("event !ShowWorldMap");

            host.Run("event !StoryBook");
            Assert.Equal(StoryBookComicEntry.StoryBookComicEntryState.Locked, book.comics.Find(c => c.comicId == 0).state);
            host.Run("event !Close");

            // Levels 1 to 4 played, so the comic of level 4 has been seen.
            for (int level = 0; level <= ComicLevel; level++)
            {
                user.SetScore(0, level, 100);
            }
            host.Run("event !StoryBook");

            var seen = book.comics.Find(c => c.comicId == 0);
            Assert.Equal(StoryBookComicEntry.StoryBookComicEntryState.Play, seen.state);
            Assert.Equal(0, seen.worldId);
        }

        private static World World(Headless.Host host)
        {
            return host.app.GetInstance<IWorldConfig>().worlds[0];
        }

        private static void StartComicLevelWithItsStartComicSeen(Headless.Host host)
        {
            host.app.GetInstance<IUser>().progressMarkers.Add(0, World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelStart));
            host.Run("start level 4");
        }

        /// <summary>
        /// The story book's part the player sees: the list of comics the mediator gives it.
        /// </summary>
        private class StoryBookScreen : WireableView, IStoryBookView
        {
            public event Action<int, int> onEntryPressed = (w, c) => { };
            public event Action onClosePressed = () => { };

            public List<StoryBookComicData> comics;

            public string titleText { set { } }
            public void SetEntryState(int worldId, int comicId, StoryBookComicEntry.StoryBookComicEntryState state) { }

            public void Init(List<StoryBookComicData> comics, List<string> chapters, int worldStart = 0, int comicStart = 0)
            {
                this.comics = comics;
            }
        }
    }

    /// <summary>
    /// Plays the engine's part for a screen that the headless views don't create: a root view
    /// that instantiates the screen's prefab as a managed view holding a test layout, so the flow
    /// mediates and shows it as in the game.
    /// </summary>
    public class TestUIRoot : IUIRootView
    {
        private string _prefabId;
        private Func<WireableView> _layout;

        /// <summary>
        /// From now on the flow gets a new layout from the function each time it shows the screen
        /// of the prefab.
        /// </summary>
        public static void Install(Headless.Host host, string prefabId, Func<WireableView> layout)
        {
            host.app.GetInstance<IUIFlow>().uiRootViews = new IUIRootView[] { new TestUIRoot { _prefabId = prefabId, _layout = layout } };
        }

        public static T NewLayout<T>() where T : WireableView
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        public UIScreenTypeId rootType
        {
            get { return UIScreenTypeId.UGUI; }
        }

        public IDictionary<string, IMediatableView> attachedPrefabs
        {
            get { return new Dictionary<string, IMediatableView>(); }
        }

        public IMediatableView CreateSubView(string prefabId)
        {
            if (prefabId != _prefabId)
            {
                return null;
            }
            var screen = new GameObject(prefabId).AddComponent<TestScreen>();
            screen.layout = _layout();
            return screen;
        }

        /// <summary>
        /// The screen's prefab: its layout is the test's view itself rather than a copy.
        /// </summary>
        private class TestScreen : ManagedView
        {
            public WireableView layout;

            public override Type GetViewType()
            {
                return layout.GetType();
            }

            protected override void InstantiateOrientatedView(WireableView prefab)
            {
                _currentView = layout;
                _currentView.orientatedView = this;
            }
        }
    }
}
