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
            int movesToReady = companion.requiredCharge / host.app.GetInstance<ISettings>().companionBaseCharge;
            Assert.True(movesToReady > 1);

            var states = new List<CompanionState>();
            for (int i = 0; i < movesToReady; i++)
            {
                var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
                host.Run("swap " + match.origin + " " + match.target);
                Play.Settle(host);
                states.Add(companion.state);
            }

            Assert.All(states.Take(movesToReady - 1), state => Assert.Equal(CompanionState.Charging, state));
            Assert.Equal(CompanionState.Ready, states.Last());
            Assert.Equal(1f, companion.chargeLevel);
        }

        [Fact]
        public void AColumnBursterActivatedOnACellClearsTheTargetsInItsColumnAndBothBeside()
        {
            var host = StartLevelOneWith(CompanionTypeId.ColumnBurster);
            var board = host.game.GetInstance<IBoard>();
            var companion = host.game.GetInstance<ICompanion>();
            var targets = PressCompanion(host);
            // Cell 33 is column 5, row 4: columns 4 to 6 go, down to the blockers of row 0.
            var columns = targets.Where(i => board.GetGridX(i) >= 4).Select(i => board.GetItemAt(LayerId.Items, i)).ToList();
            Assert.Equal(3 * (board.height - 1), columns.Count);

            host.Run("tap 33");
            Play.Settle(host);

            Assert.DoesNotContain(Play.Items(board), item => columns.Contains(item));
            Assert.Equal(CompanionState.Cooldown, companion.state);
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().companionUsed);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void AnInstaBombActivatedOnACellExplodesThereAndClearsTheCellsAroundIt()
        {
            var host = StartLevelOneWith(CompanionTypeId.InstaBomb);
            var board = host.game.GetInstance<IBoard>();
            var targets = PressCompanion(host);
            Assert.Contains(33, targets);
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

            Assert.Equal(CompanionState.Charging, companion.state);
            Assert.Equal(0, host.game.GetInstance<ILastRoundStatistics>().companionUsed);
            Assert.Equal(items, Play.Items(board));
            Assert.Equal(PhaseType.ReceivingInput, host.game.GetInstance<IGamePhases>().currentType);
        }

        /// <summary>
        /// "start level 1" with the level's companion set to the given type before the round
        /// loads, and the companion charged.
        /// </summary>
        private static Host StartLevelOneWith(CompanionTypeId companionType)
        {
            var host = Game.Start();
            host.app.GetInstance<StartLevelSignal>().Dispatch(0);
            host.app.GetInstance<ILevelDataProvider>().currentLevel.companionType = companionType;
            host.Run("90");
            Play.KeepRoundOpen(host);
            host.game.GetInstance<ICompanion>().ChargeToFull();
            return host;
        }

        /// <summary>
        /// What the companion button does (CompanionMediator.OnActivating); the start has no
        /// companion button. Returns the targets the companion marks.
        /// </summary>
        private static List<int> PressCompanion(Host host)
        {
            var companion = host.game.GetInstance<ICompanion>();
            Assert.Equal(CompanionState.Ready, companion.state);
            companion.state = CompanionState.Activated;
            host.game.GetInstance<IGamePhases>().Enter(PhaseType.ActivatingCompanion);
            var targets = new List<int>();
            host.game.GetInstance<GetCompanionTargetsSignal>().Dispatch(targets);
            host.game.GetInstance<MarkTargetsSignal>().Dispatch(targets);
            return targets;
        }
    }
}
