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
    /// The screens the flow (configs/ui.json) shows for the events the code sends, and the ways
    /// back their mediators send. Each screen is a ManagedView placed under a root view, so the
    /// flow mediates it when it shows the screen.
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
            var phases = host.game.GetInstance<IGamePhases>();

            host.Run("press OnPause");
            Assert.Equal("Game/Pause", uiFlow.screenStack);
            Assert.Equal(PhaseType.Pausing, phases.currentType);
            host.Run("press OnResume");
            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Equal(PhaseType.ReceivingInput, phases.currentType);

            // Before the first move, quitting costs no life and goes straight to the map.
            host.Run("press OnPause");
            host.Run("press OnQuit");
            Assert.Equal("WorldMap+AppHUD", uiFlow.screenStack);
            Assert.Equal(lives, user.lives);
            Assert.Null(host.game);

            // After a move it is a loss: the lost screen, which shows no objectives for a quit.
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var move = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + move.origin + " " + move.target);
            host.Run("press OnPause");
            host.Run("press OnQuit");
            Assert.Equal("Game/Lost", uiFlow.screenStack);
            Assert.Equal(lives - 1, user.lives);
            Assert.False(UnityEngine.Object.FindObjectOfType<LostView>().objectivesRoot.gameObject.activeSelf);
        }

        [Fact]
        public void ABoostButtonWithoutBoostsShowsThePurchaseScreenAndItsCloseReturnsToTheGame()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var purchase = ScreenTests.Place<BoostPurchaseLayout>(host, "BoostPurchase");
            StartLevel2WithoutBoosts(host);
            var phases = host.game.GetInstance<IGamePhases>();

            host.Run("boost TileClear");

            Assert.Equal("Game/BoostPurchase", uiFlow.screenStack);
            Assert.Equal(PhaseType.BuyBoost, phases.currentType);
            var view = (BoostPurchaseLayout)purchase.currentView;
            Assert.Equal(BoostType.TileClear, view.shownType);

            view.onClose();
            host.Run("30");

            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Equal(PhaseType.ReceivingInput, phases.currentType);
            var move = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + move.origin + " " + move.target);
            Play.Settle(host);
            Assert.Equal(1, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void APurchaseWithTooLittleCurrencyShowsTheShopWhoseCloseReturnsToTheScreenBelowAndWithEnoughBuysThePackage()
        {
            var host = Game.Start();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var purchase = ScreenTests.Place<BoostPurchaseLayout>(host, "BoostPurchase");
            StartLevel2WithoutBoosts(host);
            var user = host.app.GetInstance<IUser>();
            user.currency = 10;
            host.Run("boost TileClear");

            ((BoostPurchaseLayout)purchase.currentView).onPurchase(0);
            host.Run("30");

            Assert.Equal("Game/BoostPurchase/AddCurrency", uiFlow.screenStack);
            Assert.Equal(20, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);

            // The shop's close button (its mediator needs ILifeCycleService, which the headless
            // start does not bind).
            host.Run("event AddCurrency!Close");

            Assert.Equal("Game/BoostPurchase", uiFlow.screenStack);
            Assert.Equal(10, user.currency);
            Assert.Equal(0, user.GetBoostData(BoostType.TileClear).amount);

            user.currency = 30;
            ((BoostPurchaseLayout)purchase.currentView).onPurchase(0);
            host.Run("30");

            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Equal(0, user.currency);
            Assert.Equal(3, user.GetBoostData(BoostType.TileClear).amount);
        }

        /// <summary>
        /// Level 2 (TileClear's introduction level) after level 1 is won, its boosts unlocked the
        /// way the pregame boost row does, with no TileClear boosts.
        /// </summary>
        private static void StartLevel2WithoutBoosts(Host host)
        {
            var user = host.app.GetInstance<IUser>();
            user.SetScore(0, 0, 100);
            user.GetBoostData(BoostType.TileClear).amount = 0;
            host.Run("start level 2");
            host.Run("signal UnlockBoosts");
        }

        private class BoostPurchaseLayout : WireableView, IBoostPurchaseView
        {
            public Action onClose = () => { };
            public Action<int> onPurchase = i => { };
            public BoostType shownType;

            event Action IBoostPurchaseView.onClose { add { onClose += value; } remove { onClose -= value; } }
            event Action<int> IBoostPurchaseView.onPurchase { add { onPurchase += value; } remove { onPurchase -= value; } }
            public string titleText { set { } }
            public string captionText { set { } }
            public BoostType type { set { shownType = value; } }
            public void SetPackages(BoostConfig.Package[] packages, string buyText, BoostType type) { }
        }
    }
}
