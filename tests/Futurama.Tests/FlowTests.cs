/*
 * Plays the flow's screens over a round from the full start. It covers pausing with resume,
 * quitting before and after a move, a start screen cancelled over the map, and buying a boost with
 * too little and then enough currency. Each step presses a view's handler through host.Run and
 * then checks the screen stack string and, where it matters, the round's phase, lives or currency.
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
    /// The screens the flow (configs/ui.json) shows over a round, from the app's own start and
    /// through their buttons, and the ways back their mediators send.
    /// </summary>
    public class FlowTests
    {
        [Fact]
        public void ThePauseButtonPausesTheRoundWhoseResumeGoesOnAndWhoseQuitLeavesForTheMapOrAfterAMoveForTheLostScreen()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            int lives = user.lives;
            host.Run("start level 1");
            // The phases come from the game context, which exists only after a level has been
            // started.
            var phases = host.game.GetInstance<IGamePhases>();

            host.Run("press OnPause");
            Assert.Equal("Game/Pause", uiFlow.screenStack);
            Assert.Equal(PhaseType.Pausing, phases.currentType);
            host.Run("press OnResume");
            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Equal(PhaseType.ReceivingInput, phases.currentType);

            // Before the first move, quitting costs no life and goes straight to the map.
            host.Run("press OnPause");
            // No move has been made yet, so the quit is expected to keep the life count and drop
            // the game context.
            host.Run("press OnQuit");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", uiFlow.screenStack);
            Assert.Equal(lives, user.lives);
            Assert.Null(host.game);

            // After a move it is a loss: the lost screen, which shows no objectives for a quit.
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            // Takes the first suggested move that makes at least one combo, so the swap counts as
            // a move. First throws if no such move is suggested.
            var move = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + move.origin + " " + move.target);
            host.Run("press OnPause");
            host.Run("press OnQuit");
            Assert.Equal("Game/Lost", uiFlow.screenStack);
            // Quitting after a move costs exactly one life.
            Assert.Equal(lives - 1, user.lives);
            Assert.False(UnityEngine.Object.FindObjectOfType<LostView>().objectivesRoot.gameObject.activeSelf);
        }

        [Fact]
        public void TheStartScreenOverTheMapCancelledLeavesTheMapTakingPressesAndNodeTaps()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var uiFlow = host.app.GetInstance<IUIFlow>();
            Game.Reach(host, 3);
            Play.WinLevel(host, 3);
            host.Run("press OnNext");
            host.Run("press OnClose");
            // The map flies to level 4, whose unseen comic opens its start screen over the map.
            host.Run("300");
            // After winning level 3 and closing its screens, the 300 run steps leave the start
            // screen stacked over the map rather than over a game.
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/Start", uiFlow.screenStack);

            host.Run("press OnCancel");
            host.Run("start level 4");
            // A cancelled start screen does not block the map: tapping level 4's node opens the
            // same screen again.
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/Start", uiFlow.screenStack);
            host.Run("press OnCancel");
            // After the second cancel, the map's own buttons still respond.
            host.Run("press OnAddLives");

            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddLives", uiFlow.screenStack);
        }

        [Fact]
        public void ABoostButtonWithoutBoostsOpensThePurchaseScreenWhereTooLittleCurrencyOpensTheShopAndEnoughBuysThePackage()
        {
            var host = BoostTests.StartLevelFour();
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var packages = host.app.GetInstance<IBoostsConfig>().GetConfig(BoostType.TileClear).packages;
            // Holding 10 less than package 1's price makes that package unaffordable by exactly
            // 10.
            user.currency = packages[1].price - 10;

            host.Run("boost TileClear");
            Assert.Equal("Game/BoostPurchase", uiFlow.screenStack);
            Assert.Equal(PhaseType.BuyBoost, host.game.GetInstance<IGamePhases>().currentType);

            host.Run("press OnPurchase 1");
            Assert.Equal("Game/BoostPurchase/AddCurrency", uiFlow.screenStack);
            // The shortfall is price minus currency: price - (price - 10) = 10.
            Assert.Equal(10, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            host.Run("press CloseClicked");
            Assert.Equal("Game/BoostPurchase", uiFlow.screenStack);

            // Package 0 is expected to be affordable with what is held, so buying it closes the
            // purchase screen.
            host.Run("press OnPurchase 0");
            Assert.Equal("Game", uiFlow.screenStack);
            // Only package 0's price is taken off the currency set above.
            Assert.Equal(packages[1].price - 10 - packages[0].price, user.currency);
            Assert.Equal(packages[0].amount, user.GetBoostData(BoostType.TileClear).amount);
            // The boost bought is picked, its bubble open.
            Assert.Equal(BoostType.TileClear, host.game.GetInstance<IBoost>().type);
        }
    }
}
