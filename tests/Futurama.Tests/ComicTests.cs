using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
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

        private static World World(Headless.Host host)
        {
            return host.app.GetInstance<IWorldConfig>().worlds[0];
        }

        private static void StartComicLevelWithItsStartComicSeen(Headless.Host host)
        {
            host.app.GetInstance<IUser>().progressMarkers.Add(0, World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelStart));
            host.Run("start level 4");
        }
    }
}
