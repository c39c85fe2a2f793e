/*
 * Tests for level 1's two-step tutorial, input-blocked cells, the cascade message and the last
 * round's statistics. Each test starts a fresh host and subscribes to game signals before acting,
 * so it catches every dispatch. It then drives the game through text commands and Play helpers and
 * checks what the signals collected against the state of the tutorial, the round or the
 * statistics.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Xunit;

namespace Futurama.Tests
{
    public class TutorialAndStatsTests
    {
        [Fact]
        public void TheFirstLevelsTutorialAdvancesAStepWithEachMoveAndFinishes()
        {
            var host = Game.Start();
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var tutorial = host.game.GetInstance<ITutorial>();
            var shown = new List<string>();
            bool finished = false;
            bool firstSessionEnded = false;
            host.game.GetInstance<ShowTutorialStepSignal>().AddListener(data => shown.Add(data.text));
            host.game.GetInstance<TutorialFinishedSignal>().AddListener(() => finished = true);
            host.game.GetInstance<ShowFirstSessionEndAnimationSignal>().AddListener(() => firstSessionEnded = true);

            // Step 1 is read from the tutorial itself, because it was shown at level start before
            // the listener existed, so shown collects only the steps that later moves bring.
            Assert.Equal("tutorial_level_1_step_1", tutorial.GetCurrentStep().text);
            Assert.Equal(TutorialStep.Speaker.FirstSessionInstructor, tutorial.GetCurrentStep().speaker);

            Play.Move(host);
            Assert.Equal(new[] { "tutorial_level_1_step_2" }, shown);
            Assert.False(finished);

            // The second move ends the two-step tutorial. Finishing dispatches the finish and
            // first-session-end signals but shows no new step, which is why shown still holds one
            // entry afterwards.
            Play.Move(host);
            Assert.True(finished);
            Assert.True(firstSessionEnded);
            Assert.False(tutorial.isActive);
            Assert.Single(shown);
        }

        [Fact]
        public void TheFirstLevelsTutorialRefusesAMoveOnACellItLeavesOut()
        {
            var host = Game.Start();
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var round = host.game.GetInstance<IRound>();
            var tutorial = host.game.GetInstance<ITutorial>();
            var itemHelper = host.game.GetInstance<IItemHelper>();
            // A cell counts as left out when its item stack holds the InputBlocking component; the
            // hint and the refused swap below are both checked against this one predicate.
            System.Func<int, bool> leftOut = cell => itemHelper.StackContainsComponent(CId.InputBlocking, cell);
            var items = Play.Items(board);
            // The hint suggests only moves the player can make.
            Assert.All(host.game.GetInstance<IHint>().suggestedMoves, m => Assert.False(leftOut(m.move.origin) || leftOut(m.move.target)));

            // Cell 14 is in the top rows the tutorial leaves out; the drag never becomes a swap.
            Assert.True(leftOut(14));
            // The command takes the origin cell, then the target cell.
            host.Run("swap 14 21");

            // A refused drag leaves the board as it was, and it is not counted as an illegal move
            // or as a tutorial step.
            Assert.Equal(items, Play.Items(board));
            Assert.Equal(0, round.illegalMoves);
            Assert.Equal(0, tutorial.stepIndex);
        }

        [Fact]
        public void ALevelWithoutTutorialShowsNoStepsAndFinishesNone()
        {
            var host = Game.Start();
            Play.StartLevel(host, 2);
            Play.KeepRoundOpen(host);
            int events = 0;
            host.game.GetInstance<ShowTutorialStepSignal>().AddListener(data => events++);
            host.game.GetInstance<TutorialFinishedSignal>().AddListener(() => events++);

            // Both signals feed one counter, so any step shown or any finish after this move makes
            // the count nonzero.
            Play.Move(host);

            Assert.False(host.game.GetInstance<ITutorial>().isActive);
            Assert.Equal(0, events);
        }

        [Fact]
        public void AMoveEndingWithThreeOrMoreCascadesShowsTheCascadeMessage()
        {
            var host = Game.Start();
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var messages = new List<GameMessageType>();
            host.game.GetInstance<ShowGameMessageSignal>().AddListener((type, level) => messages.Add(type));
            // The threshold's cascades already counted in this move; the move adds its own.
            host.game.GetInstance<IRound>().cascades = host.app.GetInstance<ISettings>().cascadeMessageThreshold;

            Play.Move(host);

            // Past the threshold the character may celebrate the cascade instead.
            Assert.Contains(messages, type => type == GameMessageType.Cascade || type == GameMessageType.Celebration);
        }

        [Fact]
        public void TheStatisticsOfAWonRoundCountItsOwnCascadesAndSpecials()
        {
            var host = Game.Start();
            // The statistics come from the app container, which outlives each level, so the
            // preloaded 40s stay in the totals unless starting a round resets them.
            var stats = host.app.GetInstance<ILastRoundStatistics>();
            // Left over from an earlier round.
            stats.amountCascades = 40;
            stats.bulletsCreated = 40;
            host.Run("start level 1");
            var round = host.game.GetInstance<IRound>();
            // Specials are counted here as combos at least as long as the shortest special length:
            // if the lengths were 4, 5 and 6, any combo of 4 or more items counts as one special.
            int specialLength = new[] { ItemTypeId.Bullet, ItemTypeId.Bomb, ItemTypeId.Rainbow }.Min(type => round.GetSpecialLength(type));
            int cascades = 0;
            int specials = 0;
            bool won = false;
            host.game.GetInstance<ProcessCombosSignal>().AddListener((combos, isSwap) =>
            {
                // The won round's own moves end with the win; its specials are made until it ends.
                cascades += !isSwap && !won ? 1 : 0;
                specials += combos.Count(combo => combo.items.Count >= specialLength);
            });
            host.game.GetInstance<HandleWinSignal>().AddListener(() => won = true);
            var move = host.game.GetInstance<IHint>().suggestedMoves[0];
            // The chosen item is in the first combo but was not swapped, so its color is the color
            // of that combo.
            int matched = move.resultingCombos[0].items.First(i => i != move.move.origin && i != move.move.target);
            var color = host.game.GetInstance<IBoard>().GetItemAt(LayerId.Items, matched).GetComponent<ItemColor>(CId.ItemColor).id;
            // Overwriting the first color condition with one item of that color lets the suggested
            // swap win the level.
            host.game.GetInstance<IObjectives>().colorWinningConditions[0] = new ColorWinningCondition { colors = new List<ColorId> { color }, amount = 1 };

            host.Run("swap " + move.move.origin + " " + move.move.target);
            // The loop stops at 300 runs, so a win that never comes makes the assertion fail
            // instead of the test hanging.
            for (int i = 0; i < 300 && stats.result != LastRoundStatistics.Result.Won; i++)
            {
                host.Run("30");
            }

            Assert.Equal(LastRoundStatistics.Result.Won, stats.result);
            Assert.Equal(cascades, stats.amountCascades);
            Assert.Equal(specials, stats.bulletsCreated + stats.bombsCreated + stats.rainbowsCreated);
        }
    }
}
