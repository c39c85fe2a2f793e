/*
 * Tests the companion's charge cycle and what each companion kind does to the board.
 * StartChargedOn starts a level, keeps the round open and charges the companion full.
 * PressCompanion activates it and collects the cells it marks, and a "tap" command then fires it
 * on a cell before Play.Settle resolves the board. TapAndWatch captures board state at the moment
 * the companion enters Cooldown, before cascades change it. Cells are numbered row by row seven to
 * a row, so cell 33 is 4 * 7 + 5: column 5, row 4.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    public class CompanionTests
    {
        [Fact]
        public void EachMoveChargesTheCompanionUntilItIsReady()
        {
            var host = Game.Start();
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var companion = host.game.GetInstance<ICompanion>();
            // Integer division: requiredCharge divided by the charge one move gives. The assertion
            // that the result is over 1 makes sure at least one Charging state is checked before
            // Ready.
            int movesToReady = companion.requiredCharge / host.app.GetInstance<ISettings>().companionBaseCharge;
            Assert.True(movesToReady > 1);

            var states = new List<CompanionState>();
            for (int i = 0; i < movesToReady; i++)
            {
                // The first suggested move that makes a combo, so each swap is a matching move
                // that charges the companion.
                var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
                host.Run("swap " + match.origin + " " + match.target);
                Play.Settle(host);
                states.Add(companion.state);
            }

            // Every move before the last leaves the companion Charging; the last makes it Ready
            // with a full charge of 1.
            Assert.All(states.Take(movesToReady - 1), state => Assert.Equal(CompanionState.Charging, state));
            Assert.Equal(CompanionState.Ready, states.Last());
            Assert.Equal(1f, companion.chargeLevel);
        }

        [Fact]
        public void AColumnBursterActivatedOnACellClearsTheTargetsInItsColumnAndBothBeside()
        {
            var host = StartChargedOn(17);
            var board = host.game.GetInstance<IBoard>();
            var companion = host.game.GetInstance<ICompanion>();
            var targets = PressCompanion(host);
            // Cell 33 is column 5, row 4: columns 4 to 6 go, down to the blockers of row 0.
            var columns = targets.Where(i => board.GetGridX(i) >= 4).Select(i => board.GetItemAt(LayerId.Items, i)).ToList();
            // Three columns, 4 to 6, each losing every row but the blocker row 0.
            Assert.Equal(3 * (board.height - 1), columns.Count);

            host.Run("tap 33");
            Play.Settle(host);

            Assert.DoesNotContain(Play.Items(board), item => columns.Contains(item));
            Assert.Equal(CompanionState.Cooldown, companion.state);
            // The activation is recorded once in the round statistics, and IRound.moves is
            // asserted to read 0.
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().companionUsed);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void AnInstaBombActivatedOnACellExplodesThereAndClearsTheCellsAroundIt()
        {
            var host = StartChargedOn(20);
            var board = host.game.GetInstance<IBoard>();
            var targets = PressCompanion(host);
            Assert.Contains(33, targets);
            // The items on cell 33 and all of its neighbours, captured before the tap so the check
            // below can find them missing.
            var around = board.GetNeighborIndices(33).Append(33).Select(i => board.GetItemAt(LayerId.Items, i)).ToList();

            host.Run("tap 33");
            Play.Settle(host);

            Assert.DoesNotContain(Play.Items(board), item => around.Contains(item));
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void ATapOnTheBoardBeforeTheCompanionIsReadyAndActivatedDoesNothing()
        {
            var host = Game.Start();
            host.Run("start level 1");
            var board = host.game.GetInstance<IBoard>();
            var companion = host.game.GetInstance<ICompanion>();
            var items = Play.Items(board);

            host.Run("tap 33");

            // The tap neither activates the companion nor changes the board, and the game stays in
            // its input phase.
            Assert.Equal(CompanionState.Charging, companion.state);
            Assert.Equal(0, host.game.GetInstance<ILastRoundStatistics>().companionUsed);
            Assert.Equal(items, Play.Items(board));
            Assert.Equal(PhaseType.ReceivingInput, host.game.GetInstance<IGamePhases>().currentType);
        }

        [Fact]
        public void AColorChangerTurnsEveryTileOfTheTappedColourIntoItsOwnAndPicksItsNextColour()
        {
            var host = StartChargedOn(14);
            var board = host.game.GetInstance<IBoard>();
            var companion = host.game.GetInstance<ICompanion>();
            // Starts from Color4 so the switch to Color0 on pressing can be seen.
            companion.currentColor = ColorId.Color4;
            int cell = PressCompanion(host).First();
            // The button's bubble gives a colour no goal needs up for the goal's.
            Assert.Equal(ColorId.Color0, companion.currentColor);
            var before = Play.Colors(board);

            var colors = TapAndWatch(host, cell, () => Play.Colors(board));

            // Compared at the moment of activation: each tile of the tapped colour is now Color0,
            // and every other tile keeps its colour.
            Assert.Equal(before.Select(c => c == before[cell] ? ColorId.Color0 : c), colors);
            // The next colour comes from the level's only colour goal.
            Assert.Equal(ColorId.Color0, companion.currentColor);
            Assert.Equal(CompanionState.Cooldown, companion.state);
        }

        [Fact]
        public void AColorCollectorClearsEveryTileOfTheTappedColour()
        {
            var host = StartChargedOn(15);
            var board = host.game.GetInstance<IBoard>();
            PressCompanion(host);
            var colors = Play.Colors(board);
            // Every item sharing cell 33's colour. The count check ensures more than the tapped
            // tile is expected to go.
            var ofColour = Play.Items(board).Where((item, i) => colors[i] == colors[33]).ToList();
            Assert.True(ofColour.Count > 1);

            host.Run("tap 33");
            Play.Settle(host);

            Assert.DoesNotContain(Play.Items(board), item => ofColour.Contains(item));
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void AColorBucketInksTheTappedTileAndEveryTileSouthOfItWithItsColour()
        {
            var host = StartChargedOn(16);
            var board = host.game.GetInstance<IBoard>();
            PressCompanion(host);
            var before = Play.Colors(board);
            // Column 5 from row 4 down.
            var south = new[] { 33, 40, 47, 54, 61 };

            // The cells step by 7, one row each: 33, 40, 47, 54, 61.
            var colors = TapAndWatch(host, 33, () => Play.Colors(board));

            // The listed cells take cell 33's colour, and every other cell keeps its own.
            Assert.Equal(before.Select((c, i) => south.Contains(i) ? before[33] : c), colors);
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void AnInkNeighborsInksTheNeighboursWithTheTappedColourAndDrawsThemIn()
        {
            var host = StartChargedOn(18);
            var board = host.game.GetInstance<IBoard>();
            PressCompanion(host);
            var colour = Play.Colors(board)[33];
            var around = board.GetNeighborIndices(33).Append(33).ToList();
            var items = around.Select(i => board.GetItemAt(LayerId.Items, i)).ToList();

            var colors = TapAndWatch(host, 33, () => Play.Colors(board));

            // At activation cell 33 and its neighbours share the tapped colour, and after settling
            // their old items are gone.
            Assert.All(around, i => Assert.Equal(colour, colors[i]));
            Assert.DoesNotContain(Play.Items(board), item => items.Contains(item));
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void AnInkSplashHitsTheTappedItemAtOnceAndSplashesTheCellsAroundIt()
        {
            var host = StartChargedOn(19);
            var board = host.game.GetInstance<IBoard>();
            PressCompanion(host);
            var tapped = board.GetItemAt(LayerId.Items, 33);
            var around = board.GetNeighborIndices(33).Select(i => board.GetItemAt(LayerId.Items, i)).ToList();

            // Unlike the insta-bomb, the old item does not become the special: it is hit first.
            var items = TapAndWatch(host, 33, () => Play.Items(board));

            // The item on 33 is already gone at activation.
            Assert.DoesNotContain(tapped, items);
            Assert.DoesNotContain(Play.Items(board), item => around.Contains(item));
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void AMagnetoPullsTheTappedColourAroundTheCellWhereItDissolves()
        {
            var host = StartChargedOn(21);
            var board = host.game.GetInstance<IBoard>();
            Play.ColorWithoutMoves(board);
            PressCompanion(host);
            var colors = Play.Colors(board);
            var pulled = Play.Items(board).Where((item, i) => colors[i] == colors[33]).ToList();
            var around = board.GetNeighborIndices(33).Append(33).ToList();
            // Items on the ring that are not of the pulled colour. They are expected to be cleared
            // as well.
            var landedOn = around.Select(i => board.GetItemAt(LayerId.Items, i)).Except(pulled).ToList();
            // More pulled items than ring cells, so the whole ring can be filled with the pulled
            // colour.
            Assert.True(pulled.Count > around.Count);

            var atActivation = TapAndWatch(host, 33, () => around.Select(i => board.GetItemAt(LayerId.Items, i)).ToList());

            // At activation every cell of the ring holds an item of the pulled colour.
            Assert.All(atActivation, item => Assert.Contains(item, pulled));
            Assert.DoesNotContain(Play.Items(board), item => pulled.Contains(item) || landedOn.Contains(item));
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void TheDefaultCompanionActivatedOnACellLeavesTheBoardAsItIs()
        {
            var host = StartChargedOn(1);
            var board = host.game.GetInstance<IBoard>();
            PressCompanion(host);
            var items = Play.Items(board);
            var colors = Play.Colors(board);

            host.Run("tap 33");

            // Items and colours are unchanged, yet the companion cools down and the use is
            // counted.
            Assert.Equal(items, Play.Items(board));
            Assert.Equal(colors, Play.Colors(board));
            Assert.Equal(CompanionState.Cooldown, host.game.GetInstance<ICompanion>().state);
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().companionUsed);
        }

        /// <summary>
        /// The level that brings the companion started, with the companion charged.
        /// </summary>
        private static Host StartChargedOn(int level)
        {
            var host = Game.Start();
            Play.StartLevel(host, level);
            Play.KeepRoundOpen(host);
            // Skips the matching moves that charging would otherwise need.
            host.game.GetInstance<ICompanion>().ChargeToFull();
            return host;
        }

        /// <summary>
        /// The companion button of the scene's view. Returns the targets the companion marks.
        /// </summary>
        private static List<int> PressCompanion(Host host)
        {
            host.Run("companion");
            // The companion command must leave the companion Activated before any tap can fire it.
            Assert.Equal(CompanionState.Activated, host.game.GetInstance<ICompanion>().state);
            var targets = new List<int>();
            // The signal fills the list it is given with the cells the companion marks.
            host.game.GetInstance<GetCompanionTargetsSignal>().Dispatch(targets);
            return targets;
        }

        /// <summary>
        /// Taps the cell and lets the round settle; returns what look saw when the activation was
        /// recorded (the companion cooling down), before the round plays it out.
        /// </summary>
        private static T TapAndWatch<T>(Host host, int cell, System.Func<T> look) where T : class
        {
            var companion = host.game.GetInstance<ICompanion>();
            T seen = null;
            // The listener stays attached for the rest of the test. The null check keeps only the
            // first Cooldown snapshot.
            host.game.GetInstance<CompanionUpdatedSignal>().AddListener(() =>
            {
                if (seen == null && companion.state == CompanionState.Cooldown)
                {
                    seen = look();
                }
            });
            host.Run("tap " + cell);
            Play.Settle(host);
            // Fails the test if the tap never put the companion into Cooldown.
            Assert.NotNull(seen);
            return seen;
        }
    }
}
