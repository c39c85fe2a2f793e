/*
 * Checks screens through the app's own flow: the world map's nodes for stars and unlocking,
 * starting a level from a node, and the map tab's list of worlds. Here, selecting a world needs a
 * second tap on its character, and a locked level's node does nothing.
 */
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using UnityEngine;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Each screen a job reaches: the flow shows it on its placeholder prefab, its view is
    /// mediated, its mediator fills it, and its button sends the screen's event or signal.
    /// </summary>
    public class ScreenTests
    {
        [Fact]
        public void TheWorldMapsNodesShowTheUsersStarsAndWhichLevelsAreUnlockedAndTheUnlockedNodeStartsItsLevel()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            user.SetScore(0, 0, 100);
            user.SetStars(0, 0, 2);
            // The values are written straight to the user, and the signal is dispatched so its
            // listeners read them.
            host.app.GetInstance<UserDataUpdatedSignal>().Dispatch();
            host.Run("30");

            var view = UnityEngine.Object.FindObjectOfType<WorldMapView>();
            Assert.Equal(new[] { 2, 0 }, view.levelNodeVOs.Take(2).Select(node => node.starsAmount));
            // A score on level 1 unlocks level 2, while level 3 stays locked.
            Assert.Equal(new[] { true, true, false }, view.levelNodeVOs.Take(3).Select(node => node.isUnlocked));

            host.Run("start level 2");

            Assert.StartsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
            // Index 1 is level 2.
            Assert.Equal(1, host.app.GetInstance<ILevelDataProvider>().currentLevelIndex);
        }

        [Fact]
        public void TheMapTabsMetaMapListsTheWorldsAndASecondTapOnWorld1sCharacterLoadsItWhileALockedLevelsNodeStartsNothing()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 7);

            host.Run("press OnSwitchTab 2");

            // Reaching level 7 leaves all six levels of world 0 won and none of world 1 played.
            Assert.Matches("meta map: world 0 .* 6/18 stars, levels 1, 2, 3, 4, 5, 6 \\| world 1 .* 0/57 stars \\| world 2 .* coming soon", host.Describe());

            host.Run("press OnPointerClick 1");
            var uiFlow = host.app.GetInstance<IUIFlow>();
            string map = uiFlow.screenStack;
            host.Run("press Click 8");

            // Node 8 lies in world 1, which is not loaded, so the click leaves the screen stack
            // and the world index unchanged.
            Assert.Equal(map, uiFlow.screenStack);
            Assert.Equal(0, host.app.GetInstance<ILevelDataProvider>().currentWorldIndex);

            host.Run("press OnPointerClick 1");

            Assert.Contains("world map: world 1, levels 7 to 25", host.Describe());
        }
    }
}
