/*
 * Drives the app headless through the screens that end a round and checks what each one shows and
 * where its buttons lead. Each test starts its own host on a new data folder, plays through the
 * Play, Game and Mechanic helpers, and presses buttons or sends moves as text commands through
 * host.Run. Assertions read app-wide services from host.app, round objects from host.game, and the
 * screen stack as a slash-separated path such as "Game/ExtraMoves/AddCurrency". The three purchase
 * tests share one shape: they set the currency 10 short of the price, check the shop and close it,
 * then set the exact price and buy.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Utils;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// The screens that end a round, from the app's own start and through their buttons: won,
    /// lost, and the offers to play on (extra moves, extra health on the boss level, a continue on
    /// the climbers level), each bought with too little currency and with enough.
    /// </summary>
    public class RoundEndTests
    {
        [Fact]
        public void TheWonScreenShowsTheRoundAndItsNextButtonGoesPastTheInterstitialCheckToTheNextLevel()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var statistics = host.app.GetInstance<ILastRoundStatistics>();
            var interstitials = host.app.GetInstance<IInterstitialsService>();
            Play.WinLevel(host, 1);

            Assert.True(statistics.stars > 0);
            // Stars are stored by world and zero-based level index, so level 1 is read as (0, 0).
            Assert.Equal(statistics.stars, user.GetStars(0, 0));
            // Only the last three digits are compared, zero-padded: a score of 12005 must leave
            // the label ending in "005".
            Assert.EndsWith((statistics.score % 1000).ToString("000"), UnityEngine.Object.FindObjectOfType<WonView>().scoreLabel.text);

            // Level 1 is before the interstitials' starting level: the check asks for no ad.
            interstitials.shouldRequestContent = true;
            host.Run("press OnNext");

            // The flag was set to true just before the press, so finding it false shows the check
            // ran and cleared it rather than never touching it.
            Assert.False(interstitials.shouldRequestContent);
            // The map flies the ship on and starts level 2 on its own.
            Assert.Equal("Game/Start", host.app.GetInstance<IUIFlow>().screenStack);
            // The index is zero-based, so 1 is level 2, as the level name below confirms.
            Assert.Equal(1, host.app.GetInstance<ILevelDataProvider>().currentLevelIndex);
            Assert.Equal("level_2_plain_cages", host.game.GetInstance<ILevel>().name);
        }

        [Fact]
        public void ALevelLostOnMovesAndGivenUpTakesALifeShowsItsObjectivesAndItsRetryPlaysTheLevelAgain()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            // Read before losing, because giving up must cost exactly one life.
            int lives = user.lives;
            Play.LoseOnMoves(host);
            // Kept so the retry can be shown to build a new round object rather than reuse this
            // one.
            var round = host.game.GetInstance<IRound>();

            // The extra-moves screen's give-up button.
            host.Run("press OnContinue");

            Assert.EndsWith("/Lost", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(lives - 1, user.lives);
            Assert.False(user.HasScore(0, 0));
            var progress = host.app.GetInstance<ILastRoundStatistics>().objectivesProgress[0];
            // Objective progress appears quoted as collected over target, for example "12/20".
            Assert.Contains("\"" + progress.collected + "/" + progress.target + "\"", host.Describe());

            // The retry opens the level's start screen, whose Play plays the level again.
            host.Run("press OnRetry");
            Assert.Equal("Game/Start", Mechanic.Screen(host, "/Start"));
            host.Run("press OnStart");

            Assert.Equal("Game", Mechanic.Screen(host, "Game"));
            // The round reached through host.game after the retry is a different instance with its
            // own move count starting at zero.
            Assert.NotSame(round, host.game.GetInstance<IRound>());
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void ATileClearThatCompletesTheObjectivesEndsTheRoundWithoutAnotherSwap()
        {
            var host = StartLevel3WithATileClear();
            var board = host.game.GetInstance<IBoard>();
            // The objective asks one gem of the colour of the cell the boost clears.
            var color = board.GetItemAt(LayerId.Items, 33).GetComponent<ItemColor>(CId.ItemColor).id;
            var objectives = host.game.GetInstance<IObjectives>();
            // The level's own objectives are dropped and replaced by a single colour condition
            // with amount 1, so clearing that one cell is enough to win.
            objectives.typeWinningConditions.Clear();
            objectives.colorWinningConditions = new List<ColorWinningCondition> { new ColorWinningCondition { colors = new List<ColorId> { color }, amount = 1 } };

            host.Run("boost TileClear");
            host.Run("tap 33");
            host.Run("accept");

            Assert.Equal("Game/Won", Mechanic.Screen(host, "/Won"));
            // No move was counted, because the round ended on the boost alone.
            Assert.Equal(0, host.app.GetInstance<ILastRoundStatistics>().moves);
        }

        [Fact]
        public void ABoostThatCompletesNothingCountsNoMoveSoTheLastMoveIsStillThere()
        {
            var host = StartLevel3WithATileClear();
            Play.KeepRoundOpen(host);
            var round = host.game.GetInstance<IRound>();
            // With a limit of 1, the next counted move ends the round, so whether the boost counts
            // decides which screen follows.
            round.maxMoves = 1;

            host.Run("boost TileClear");
            host.Run("tap 33");
            host.Run("accept");
            Play.Settle(host);

            // Zero moves after the boost keep the round on the plain "Game" stack, and the one
            // real move after it brings up the extra-moves offer.
            Assert.Equal(0, round.moves);
            Assert.Equal("Game", Game.Stack(host));
            Play.Move(host);
            Assert.Equal("Game/ExtraMoves", Mechanic.Screen(host, "/ExtraMoves"));
        }

        [Fact]
        public void TheExtraMovesBuyButtonWithTooLittleCurrencyOpensTheShopAndWithEnoughPlaysOnWithTheAddedMoves()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            Play.LoseOnMoves(host);
            var round = host.game.GetInstance<IRound>();
            var package = host.app.GetInstance<IPricing>().GetPostGamePackage(0);
            // Ten short of the price, so the shop must report exactly 10 as the amount still
            // required.
            user.currency = package.price - 10;

            host.Run("press OnBuyMoves");

            Assert.Equal("Game/ExtraMoves/AddCurrency", uiFlow.screenStack);
            Assert.Equal(10, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            host.Run("press CloseClicked");
            Assert.Equal("Game/ExtraMoves", uiFlow.screenStack);
            // Closing the shop bought nothing: the lost round still has its limit of 1.
            Assert.Equal(1, round.maxMoves);

            // Exactly the price, so a successful purchase leaves the currency at 0.
            user.currency = package.price;
            host.Run("press OnBuyMoves");

            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Same(round, host.game.GetInstance<IRound>());
            // The package's moves are added to the old limit, giving 1 + package.moves.
            Assert.Equal(1 + package.moves, round.maxMoves);
            Assert.Equal(0, user.currency);
            // Only a hinted move that produces at least one combo is used, so the swap is a legal
            // move that gets counted.
            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + match.origin + " " + match.target);
            // The move made before losing plus this swap give 2.
            Assert.Equal(2, round.moves);
        }

        [Fact]
        public void OnTheBossLevelTheExtraHealthBuyButtonWithTooLittleCurrencyOpensTheShopAndWithEnoughGivesTheBeatenPlayerTheHealthBought()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // Level 6 is the boss level.
            Game.Reach(host, 6);
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var events = new List<string>();
            // Collects view event names so that "!Resume" can be looked for after the purchase.
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);
            SeededRandom.SetSeed(Mechanic.Seed);
            Play.StartLevel(host, 6);
            // The boss has beaten the player already, past its hitpoints: the battle ends with the next move.
            var player = host.game.GetInstance<IBossBattle>().players[PlayerTypeId.User];
            // Damage overshoots the hitpoints by 44, so the next move ends the battle as lost.
            player.damage = player.hitpoints + 44;
            Mechanic.Play(host, cell => true, false);
            Assert.EndsWith("/ExtraHealth", Mechanic.Screen(host, "/ExtraHealth"));
            var package = host.app.GetInstance<IPricing>().GetExtraHealthPackage(0);
            user.currency = package.price - 10;

            host.Run("press OnBuyHealth");

            Assert.Equal("Game/ExtraHealth/AddCurrency", uiFlow.screenStack);
            Assert.Equal(10, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            host.Run("press CloseClicked");
            Assert.Equal("Game/ExtraHealth", uiFlow.screenStack);

            user.currency = package.price;
            // The health the bought health leaves, as the boss battle UI is told of it.
            var health = new List<int>();
            // Records the player's health each time the boss UI is updated. The first entry equals
            // package.moves, so the 44-point overshoot is not carried into the health the purchase
            // gives.
            host.game.GetInstance<UpdateBossBattleUISignal>().AddListener(scored => health.Add(player.hitpoints - player.damage));
            host.Run("press OnBuyHealth");

            Assert.Contains("!Resume", events);
            Assert.Equal(0, user.currency);
            // The purchase is counted in the round statistics.
            Assert.Equal(1, host.app.GetInstance<ILastRoundStatistics>().extraHealthBought);
            Assert.Equal(package.moves, health[0]);
        }

        [Fact]
        public void OnTheClimbersLevelTheContinueBuyButtonWithTooLittleCurrencyOpensTheShopAndWithEnoughClearsTheClimberAndPlaysOn()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 5);
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            SeededRandom.SetSeed(Mechanic.Seed);
            Play.StartLevel(host, 5);
            // The helper returns a move whose swap brings a climber to the top, which raises the
            // continue offer.
            var move = Mechanic.ArrangeClimberUnderTheTop(host);
            host.Run("swap " + move.move.origin + " " + move.move.target);
            Assert.EndsWith("/ClimberContinue", Mechanic.Screen(host, "/ClimberContinue"));
            int price = host.app.GetInstance<IPricing>().climberContinuePrice;
            user.currency = price - 10;

            host.Run("press OnBuyContinue");

            Assert.Equal("Game/ClimberContinue/AddCurrency", uiFlow.screenStack);
            Assert.Equal(10, host.app.GetInstance<IUIState>().addCurrency.amountCurrencyRequired);
            host.Run("press CloseClicked");
            // Closing the shop leaves the climber at the top, so the purchase is still needed.
            Assert.NotEmpty(host.game.GetInstance<IClimber>().climbersReachedTop);

            user.currency = price;
            host.Run("press OnBuyContinue");

            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Equal(0, user.currency);
            // A bought continue removes every climber from the top list, and the round returns to
            // taking input.
            Assert.Empty(host.game.GetInstance<IClimber>().climbersReachedTop);
            Assert.Equal(PhaseType.ReceivingInput, host.game.GetInstance<IGamePhases>().currentType);
        }

        /// <summary>
        /// Level 3 played again (levels 1 to 3 won, and the TileClear its first win gifts given),
        /// with one TileClear, once the board takes input.
        /// </summary>
        private static Host StartLevel3WithATileClear()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 4);
            var user = host.app.GetInstance<IUser>();
            // With the gift marker already present and exactly one TileClear held, a single boost
            // use is available.
            user.progressMarkers.Add(ProgressMarkerHelper.GetMarkerForBoostGifted(BoostType.TileClear));
            user.GetBoostData(BoostType.TileClear).amount = 1;
            Play.StartLevel(host, 3);
            Play.Settle(host);
            return host;
        }
    }
}
