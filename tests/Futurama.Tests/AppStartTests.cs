/*
 * Two start-up checks on the UI flow's screenStack: a started app shows a non-empty stack that the
 * ShowWorldMap event replaces with one holding WorldMap, and an event no screen handles leaves the
 * stack unchanged.
 */
using Alsanor.Futurama;
using Xunit;

namespace Futurama.Tests
{
    public class AppStartTests
    {
        [Fact]
        public void TheAppStartsOnTheConfigsAndShowWorldMapMovesTheFlowToTheMap()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            string first = uiFlow.screenStack;
            Assert.False(string.IsNullOrEmpty(first));

            host.Run("event !ShowWorldMap");

            Assert.Contains("WorldMap", uiFlow.screenStack);
            Assert.NotEqual(first, uiFlow.screenStack);
        }

        [Fact]
        public void AnEventTheCurrentScreenDoesNotHandleLeavesTheFlowWhereItIs()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            string before = uiFlow.screenStack;

            host.Run("event !NoSuchEvent");

            Assert.Equal(before, uiFlow.screenStack);
        }
    }
}
