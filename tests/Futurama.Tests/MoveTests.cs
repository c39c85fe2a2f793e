using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Entitas;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    public class MoveTests
    {
        [Fact]
        public void ASwapThatMakesAThreeMatchRemovesItRefillsTheBoardScoresAndTakesOneMove()
        {
            var host = Game.Start();
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count == 1 && m.resultingCombos[0].items.Count == 3);
            var matched = match.resultingCombos[0].items.Select(i => Play.ItemBeforeSwap(board, match.move, i)).ToList();

            host.Run("swap " + match.move.origin + " " + match.move.target);
            Play.Settle(host);

            Assert.DoesNotContain(Play.Items(board), item => matched.Contains(item));
            Assert.All(Play.Items(board), item => Assert.False(item.HasComponent(CId.Empty)));
            Assert.True(host.game.GetInstance<IScore>().amount > 0);
            Assert.Equal(1, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void ASwapThatMakesNoMatchIsSwappedBackAndTakesNoMove()
        {
            var host = Game.Start();
            host.Run("start level 1");
            var board = host.game.GetInstance<IBoard>();
            Play.ColorWithoutMoves(board);
            var before = Play.Items(board);

            host.Run("swap 22 29");

            Assert.Equal(before, Play.Items(board));
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
            Assert.Equal(0, host.game.GetInstance<IScore>().amount);
            Assert.Equal(PhaseType.ReceivingInput, host.game.GetInstance<IGamePhases>().currentType);
        }

        [Fact]
        public void AFiveMatchLeavesABombAndSwappingTheBombClearsTheCellsAroundIt()
        {
            var host = Game.Start();
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            Play.ColorWithoutMoves(board);
            // Moving 22 down to 29 joins 29 with the pairs 35-42 and 37-38: five of Color2.
            foreach (int index in new[] { 22, 35, 37, 38, 42 })
            {
                board.GetItemAt(LayerId.Items, index).GetComponent<ItemColor>(CId.ItemColor).id = ColorId.Color2;
            }

            host.Run("swap 22 29");
            Play.Settle(host);

            var bomb = board.GetItemAt(LayerId.Items, 29);
            Assert.Equal(ItemTypeId.Bomb, bomb.GetComponent<ItemType>(CId.ItemType).id);
            var aroundTarget = board.GetNeighborIndices(36).Append(36).Select(i => board.GetItemAt(LayerId.Items, i)).Where(item => item != bomb).ToList();

            host.Run("swap 29 36");
            Play.Settle(host);

            var items = Play.Items(board);
            Assert.DoesNotContain(bomb, items);
            Assert.DoesNotContain(items, item => aroundTarget.Contains(item));
            Assert.Equal(2, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void ABoardWithoutAPossibleMoveIsReshuffledIntoOneWithAMoveAndNoMatchBeforeInputOpens()
        {
            var host = Game.Start();
            Play.StartLevel(host, 3);
            var board = host.game.GetInstance<IBoard>();
            Play.ColorWithoutMoves(board);
            var colors = Play.Colors(board);

            host.Run("signal PrepareNextMove");
            Play.Settle(host);

            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().amountReshuffles);
            Assert.NotEqual(colors, Play.Colors(board));
            var combos = new List<Combo>();
            host.game.GetInstance<IFindCombosHelper>().Execute(combos, board.allIndices, false);
            Assert.Empty(combos);
            // A match left standing would have cascaded and scored.
            Assert.Equal(0, host.game.GetInstance<IScore>().amount);
            Assert.NotEmpty(host.game.GetInstance<IHint>().suggestedMoves);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }
    }

    /// <summary>
    /// What the round tests share: waiting for a move to settle, reading the board, and the
    /// arrange steps that take randomness out of a round.
    /// </summary>
    internal static class Play
    {
        /// <summary>
        /// Runs frames until the board takes input again.
        /// </summary>
        public static void Settle(Host host)
        {
            var phases = host.game.GetInstance<IGamePhases>();
            for (int i = 0; i < 60 && phases.currentType != PhaseType.ReceivingInput; i++)
            {
                host.Run("10");
            }
            Assert.Equal(PhaseType.ReceivingInput, phases.currentType);
        }

        /// <summary>
        /// Puts the level's objectives out of reach, so that no cascade wins the round.
        /// </summary>
        public static void KeepRoundOpen(Host host)
        {
            var objectives = host.game.GetInstance<IObjectives>();
            var conditions = objectives.colorWinningConditions ?? new List<ColorWinningCondition>();
            for (int i = 0; i < conditions.Count; i++)
            {
                conditions[i] = new ColorWinningCondition { colors = conditions[i].colors, amount = 10000 };
            }
            foreach (var type in (objectives.typeWinningConditions ?? new Dictionary<ItemTypeId, int>()).Keys.ToList())
            {
                objectives.typeWinningConditions[type] = 10000;
            }
        }

        /// <summary>
        /// Makes the first move the game hints at that matches; the start lets the board settle.
        /// </summary>
        public static void Move(Host host)
        {
            var move = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + move.origin + " " + move.target);
        }

        /// <summary>
        /// Colours every gem (x + 2y) mod 5: no cluster of three, and no swap makes one.
        /// </summary>
        public static void ColorWithoutMoves(IBoard board)
        {
            for (int index = 0; index < board.count; index++)
            {
                var item = board.GetItemAt(LayerId.Items, index);
                if (item.HasComponent(CId.ItemColor))
                {
                    int color = (board.GetGridX(index) + 2 * board.GetGridY(index)) % 5;
                    item.GetComponent<ItemColor>(CId.ItemColor).id = ColorId.Color0 + color;
                }
            }
        }

        public static List<Entity> Items(IBoard board)
        {
            return Enumerable.Range(0, board.count).Select(i => board.GetItemAt(LayerId.Items, i)).ToList();
        }

        public static List<ColorId> Colors(IBoard board)
        {
            return Items(board).Select(item => item.HasComponent(CId.ItemColor) ? item.GetComponent<ItemColor>(CId.ItemColor).id : ColorId.None).ToList();
        }

        /// <summary>
        /// The item that a cell named after the swap holds before it.
        /// </summary>
        public static Entity ItemBeforeSwap(IBoard board, Move move, int index)
        {
            int before = index == move.origin ? move.target : index == move.target ? move.origin : index;
            return board.GetItemAt(LayerId.Items, before);
        }

        /// <summary>
        /// Starts the level from its node: Play on the start screen that comes before every level
        /// but the first session's, and a skip of the unseen modal or comic Play shows.
        /// </summary>
        public static void StartLevel(Host host, int number)
        {
            host.Run("start level " + number);
            var uiFlow = host.app.GetInstance<IUIFlow>();
            if (uiFlow.screenStack.EndsWith("/Start"))
            {
                host.Run("press OnStart");
            }
            if (uiFlow.screenStack.EndsWith("/Modal"))
            {
                host.Run("press OnSkip");
            }
            if (uiFlow.screenStack.EndsWith("/Comic"))
            {
                host.Run("press OnSkip");
            }
        }

        /// <summary>
        /// Wins the level with one move: the objective asks one item of the colour the move
        /// matches. Goes on past a boost gift to the won screen.
        /// </summary>
        public static void WinLevel(Host host, int number)
        {
            StartLevel(host, number);
            // The objectives banner may still be up while the game loads.
            for (int i = 0; i < 10 && !host.game.GetInstance<IHint>().suggestedMoves.Any(m => m.resultingCombos.Count > 0); i++)
            {
                host.Run("30");
            }
            WinWithOneMove(host);
            var uiFlow = host.app.GetInstance<IUIFlow>();
            for (int i = 0; i < 100 && !uiFlow.screenStack.EndsWith("/Won"); i++)
            {
                // A first win may show the level's comic or gift a boost before the won screen.
                host.Run(uiFlow.screenStack.EndsWith("/Comic") ? "press OnSkip" : uiFlow.screenStack.EndsWith("/BoostGift") ? "event BoostGift!Continue" : "30");
            }
            Assert.EndsWith("/Won", uiFlow.screenStack);
            UntilButtonsUnlock(host);
        }

        /// <summary>
        /// Runs frames until the round end screen's buttons take presses: the won and lost
        /// screens lock them while their collectibles show.
        /// </summary>
        public static void UntilButtonsUnlock(Host host)
        {
            for (int i = 0; i < 20 && UnityEngine.Object.FindObjectsOfType<RoundEndBaseView>().Any(view => !view.retryButton.GetComponent<UnityEngine.UI.Button>().interactable); i++)
            {
                host.Run("30");
            }
        }

        /// <summary>
        /// Makes the round's next move win it: the objective asks one item of the colour the
        /// move matches.
        /// </summary>
        public static void WinWithOneMove(Host host)
        {
            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0);
            var board = host.game.GetInstance<IBoard>();
            int matched = match.resultingCombos[0].items.First(i => i != match.move.origin && i != match.move.target);
            var matchColor = board.GetItemAt(LayerId.Items, matched).GetComponent<ItemColor>(CId.ItemColor).id;
            var objectives = host.game.GetInstance<IObjectives>();
            objectives.typeWinningConditions.Clear();
            objectives.colorWinningConditions = new List<ColorWinningCondition> { new ColorWinningCondition { colors = new List<ColorId> { matchColor }, amount = 1 } };
            host.Run("swap " + match.move.origin + " " + match.move.target);
        }

        /// <summary>
        /// Plays level 1 with one move allowed until the extra-moves offer shows.
        /// </summary>
        public static void LoseOnMoves(Host host)
        {
            host.Run("start level 1");
            KeepRoundOpen(host);
            host.game.GetInstance<IRound>().maxMoves = 1;
            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + match.origin + " " + match.target);
            var uiFlow = host.app.GetInstance<IUIFlow>();
            for (int i = 0; i < 30 && !uiFlow.screenStack.EndsWith("/ExtraMoves"); i++)
            {
                host.Run("10");
            }
            Assert.EndsWith("/ExtraMoves", uiFlow.screenStack);
        }

        /// <summary>
        /// Starts the level, makes one move (which charges the life) and gives up; no cascade of
        /// the move wins the round meanwhile.
        /// </summary>
        public static void LoseARound(Host host, int level)
        {
            StartLevel(host, level);
            KeepRoundOpen(host);
            var move = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + move.origin + " " + move.target);
            host.app.GetInstance<HandleGiveUpSignal>().Dispatch();
            host.Run("30");
        }
    }
}
