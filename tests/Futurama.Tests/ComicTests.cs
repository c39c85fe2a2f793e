using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using UnityEngine;
using Xunit;
using static Futurama.Tests.Game;

namespace Futurama.Tests
{
    /// <summary>
    /// Comics from the app's own start (configs/worlds.json: level 4 of world 0 has one before and
    /// one after; a comic's placeholder has four steps, a tap each): the start screen's comic, the
    /// story book, and the reader detection's question whether to hide the story.
    /// </summary>
    public class ComicTests
    {
        private const int ComicLevel = 3;

        /// <summary>
        /// The round, with its objectives banner until the game has loaded.
        /// </summary>
        private static readonly string[] RoundScreens = { "Game/ObjectivesBanner", "Game" };

        [Fact]
        public void PlayOnTheStartScreenShowsTheUnseenComicWhichMarksItselfSeenAndStartsTheRound()
        {
            string data = Game.NewDataFolder();
            var host = Game.StartFull(data);
            Game.Reach(host, 4);
            Comic comic = World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelStart);
            host.Run("start level 4");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/Start", Stack(host));

            host.Run("press OnStart");
            Assert.Equal("Game/Comic", Stack(host));
            // A tap a step, at a reader's pace; the tap after the last step ends it.
            for (int i = 0; i < 4; i++)
            {
                host.Run("press OnPointerUp");
            }

            Assert.Contains(Stack(host), RoundScreens);
            Assert.True(host.app.GetInstance<IUser>().progressMarkers.IsSet(0, comic));
            Assert.True(host.app.GetInstance<IUser>().hasStoryEnabled);
            // Once seen, the level's node opens the start screen over the loading game.
            var next = Game.StartFull(data);
            next.Run("start level 4");
            Assert.Equal("Game/Start", Stack(next));
        }

        [Fact]
        public void TheStoryBookListsTheComicsOfTheLevelsReachedPlaysOneAndRefusesALockedOne()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // The event the map's story book button sends.
            host.Run("event !StoryBook");
            Assert.Equal("StoryBook", Stack(host));
            Assert.False(Entry(0).unlockedEntry.activeSelf);
            host.Run("press OnPressed 1");
            Assert.Equal("StoryBook", Stack(host));
            host.Run("press OnClosePressed");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));

            Game.Reach(host, 5);
            host.Run("event !StoryBook");
            Assert.True(Entry(0).unlockedEntry.activeSelf);
            host.Run("press OnPressed 1");
            Assert.Equal("Comic", Stack(host));
            host.Run("press OnSkip");
            Assert.Equal("StoryBook", Stack(host));
            host.Run("press OnClosePressed");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
        }

        [Fact]
        public void TappingThroughAComicFastAsksToHideTheStoryAndHidingItQuitsTheComicIntoTheRound()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            Game.Reach(host, 4);
            host.Run("start level 4");
            host.Run("press OnStart");

            // Three taps a frame apart.
            host.Run("press OnPointerUp 3");
            Assert.Equal("Game/Comic/DisableStory", Stack(host));
            host.Run("press OnDisableStory");

            Assert.Contains(Stack(host), RoundScreens);
            Assert.False(user.hasStoryEnabled);
            Assert.True(user.progressMarkers.IsSet("DisStoryPop"));
            Assert.True(user.progressMarkers.IsSet(0, World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelStart)));
        }

        [Fact]
        public void WithTheStoryDisabledAWonLevelSkipsItsComic()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var events = new List<string>();
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(e => events.Add(e));
            host.app.GetInstance<IUser>().progressMarkers.Add(0, World(host).GetComic(ComicLevel, Comic.DisplayTime.LevelStart));
            Play.StartLevel(host, 4);
            host.app.GetInstance<IUser>().hasStoryEnabled = false;

            host.app.GetInstance<IGame>().wonBannerFinished = true;
            host.Run("signal DecideWhatToDoAfterLastHurrah");

            Assert.DoesNotContain("!DisplayComic", events);
            Assert.Equal("Game/BoostGift", uiFlow.screenStack);
        }

        private static World World(Headless.Host host)
        {
            return host.app.GetInstance<IWorldConfig>().worlds[0];
        }

        /// <summary>
        /// The story book's entry of world 0's comic.
        /// </summary>
        private static StoryBookComicEntry Entry(int comicId)
        {
            return UnityEngine.Object.FindObjectsOfType<StoryBookComicEntry>().First(e => e.worldId == 0 && e.comicId == comicId);
        }
    }
}
