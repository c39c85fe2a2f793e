using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Utils;
using Entitas;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// One test per level mechanic, each on its own level of configs/levels_0.json: the level is
    /// started, the board is coloured without moves but for one arranged move, the move is played
    /// and the mechanic's rule is read off the board. The board's random generator is seeded;
    /// refills still cascade differently from run to run, so each rule is read in a way that
    /// a cascade after the mechanic acted does not undo.
    /// </summary>
    public class MechanicTests
    {
        [Fact]
        public void EachMoveEveryClimberClimbsOneCellNorth()
        {
            var host = Mechanic.Start(5);
            var board = host.game.GetInstance<IBoard>();
            var climbers = board.FindItemIndicesWithComponent(LayerId.Items, CId.Climbing)
                .ToDictionary(index => board.GetItemAt(LayerId.Items, index), index => index);
            int lowest = climbers.Values.Min(board.GetGridY);

            Mechanic.Play(host, cell => board.GetGridY(cell) < lowest - 2);

            Assert.All(climbers, climber => Assert.Same(climber.Key, board.GetItemAt(LayerId.Items, board.GetNeighborIndex(climber.Value, BoardNeighbors.NORTH))));
        }

        [Fact]
        public void AClimberThatReachesTheTopLosesTheRound()
        {
            var host = Mechanic.Start(5);
            var move = Mechanic.ArrangeClimberUnderTheTop(host);

            host.Run("swap " + move.move.origin + " " + move.move.target);

            // The round offers to buy a continue before it is lost.
            Assert.EndsWith("/ClimberContinue", Mechanic.Screen(host, "/ClimberContinue"));
        }

        [Fact]
        public void ACompletedColourComboHurtsTheBossAndTheBossAtNoHealthLosesTheBattle()
        {
            var host = Mechanic.Start(6);
            var bossBattle = host.game.GetInstance<IBossBattle>();
            var move = Mechanic.ArrangeMove(host, cell => true);
            // The user's combo lacks only the colour this move matches, and the boss has health
            // left for one combo.
            bossBattle.players[PlayerTypeId.User].colorCombo = new List<ColorId> { Mechanic.ColorOf(host.game.GetInstance<IBoard>(), move) };
            var boss = bossBattle.players[PlayerTypeId.Boss];
            boss.damage = boss.hitpoints - host.game.GetInstance<ISettings>().colorComboAttackValue;

            host.Run("swap " + move.move.origin + " " + move.move.target);

            Assert.False(boss.isAlive);
            // Winning a boss level gifts a boost before the won screen.
            Assert.EndsWith("/BoostGift", Mechanic.Screen(host, "/BoostGift"));
            host.Run("event BoostGift!Continue");
            Assert.EndsWith("/Won", Mechanic.Screen(host, "/Won"));
        }

        [Fact]
        public void WarpFieldsOfOneColourSwapTheirItems()
        {
            var host = Mechanic.Start(7);
            var board = host.game.GetInstance<IBoard>();
            var fields = board.FindItemIndicesWithComponent(LayerId.Fields, CId.Warp);
            var columns = fields.Select(board.GetGridX).ToList();
            var before = fields.ToDictionary(index => index, index => board.GetItemAt(LayerId.Items, index));

            Mechanic.Play(host, cell => !columns.Contains(board.GetGridX(cell)));

            // A warped item may be matched where it arrives, and a pair with an item held in place
            // stays, but a pair's items change fields.
            var pairs = fields.GroupBy(index => board.GetItemAt(LayerId.Fields, index).GetComponent<ItemColor>(CId.ItemColor).id).Select(g => g.ToList()).ToList();
            Assert.All(pairs, pair => Assert.Equal(2, pair.Count));
            Assert.Contains(pairs, pair => board.GetItemAt(LayerId.Items, pair[1]) == before[pair[0]] || board.GetItemAt(LayerId.Items, pair[0]) == before[pair[1]]);
        }

        [Fact]
        public void EachMoveAViralItemInfectsOneNeighbour()
        {
            var host = Mechanic.Start(8);
            var board = host.game.GetInstance<IBoard>();
            Func<List<Entitas.Entity>> virals = () => board.FindItemIndicesWithComponent(LayerId.Items, CId.Viral).Select(i => board.GetItemAt(LayerId.Items, i)).ToList();
            var before = virals();
            int top = board.FindItemIndicesWithComponent(LayerId.Items, CId.Viral).Min(board.GetGridY);

            Mechanic.Play(host, cell => board.GetGridY(cell) < top - 2);

            var infected = virals().Except(before).Single();
            int index = board.FindItemIndicesWithComponent(LayerId.Items, CId.Viral).Single(i => board.GetItemAt(LayerId.Items, i) == infected);
            Assert.Contains(board.GetNeighborIndices(index), i => before.Contains(board.GetItemAt(LayerId.Items, i)));
        }

        [Fact]
        public void AKeyCollectedInAComboOpensTheChestOfItsColour()
        {
            var host = Mechanic.Start(9);
            var board = host.game.GetInstance<IBoard>();
            var keys = board.FindItemIndicesWithComponent(LayerId.Items, CId.Unlocking)
                .ToDictionary(i => i, i => board.GetItemAt(LayerId.Items, i).GetComponent<ItemColor>(CId.ItemColor).id);
            // A key of its own colour matched with a pair next to it.
            var (key, move) = keys.Keys.Select(k => (k, Mechanic.ArrangeMove(host, cell => true, cell => cell == k, new[] { keys[k] }, false))).First(km => km.Item2 != null);
            var chest = board.FindItemIndicesWithComponent(LayerId.Covers, CId.Unlockable).Select(i => board.GetItemAt(LayerId.Covers, i))
                .Single(c => c.GetComponent<ItemColor>(CId.ItemColor).id == keys[key]);
            chest.GetComponent<Hitpoints>(CId.Hitpoints).amount = 1;

            host.Run("swap " + move.move.origin + " " + move.move.target);

            Assert.DoesNotContain(chest, Enumerable.Range(0, board.count).Select(i => board.GetItemAt(LayerId.Covers, i)));
        }

        [Fact]
        public void AConveyorMovesItsItemsOneCellAlongItsPath()
        {
            var host = Mechanic.Start(10);
            var board = host.game.GetInstance<IBoard>();
            var conveyors = board.FindItemIndicesWithComponent(LayerId.Fields, CId.Conveying);
            var columns = conveyors.Select(board.GetGridX).ToList();
            var before = conveyors.ToDictionary(index => index, index => board.GetItemAt(LayerId.Items, index));

            Mechanic.Play(host, cell => columns.All(x => Math.Abs(board.GetGridX(cell) - x) > 1));

            var path = board.GetItemAt(LayerId.Fields, conveyors[0]).GetComponent<Conveying>(CId.Conveying).path;
            Assert.True(path.isLoop);
            Assert.Equal(conveyors.Count, path.length);
            // A cascade after the belt has moved may match or drop some of its items; an item that
            // went up or sideways along the belt was carried, as no fall moves it so.
            Assert.Contains(Enumerable.Range(0, path.length), at => path.indices[(at + 1) % path.length] != board.GetNeighborIndex(path.indices[at], BoardNeighbors.SOUTH)
                && board.GetItemAt(LayerId.Items, path.indices[(at + 1) % path.length]) == before[path.indices[at]]);
        }

        [Fact]
        public void EachMoveARotatingCannonTurnsOneDirectionAndAFixedOneKeepsItsDirection()
        {
            var host = Mechanic.Start(11);
            var board = host.game.GetInstance<IBoard>();
            var cells = board.FindItemIndicesWithComponent(LayerId.Items, CId.Rotating);
            var cannons = cells.Select(i => board.GetItemAt(LayerId.Items, i)).ToList();
            var directions = cannons.ToDictionary(c => c, c => c.GetComponent<Rotating>(CId.Rotating).direction);
            var near = cells.SelectMany(board.GetNeighborIndices).Concat(cells).ToList();

            Mechanic.Play(host, cell => !near.Contains(cell));

            // A cascade may shoot or clear a cannon; the others are read.
            cannons = cannons.Where(c => c.HasComponent(CId.Rotating)).ToList();
            Assert.Contains(cannons, c => c.GetComponent<Rotating>(CId.Rotating).isRotating);
            foreach (var cannon in cannons)
            {
                var rotating = cannon.GetComponent<Rotating>(CId.Rotating);
                Assert.Equal(rotating.isRotating ? (directions[cannon] + 1) % BoardNeighbors.COUNT : directions[cannon], rotating.direction);
            }
        }

        [Fact]
        public void AComboNextToAWheelLightsTheWheelsLightOfItsColour()
        {
            var host = Mechanic.Start(12);
            var board = host.game.GetInstance<IBoard>();
            int wheelIndex = board.FindItemIndicesWithComponent(LayerId.Items, CId.Wheel)[0];
            var wheel = board.GetItemAt(LayerId.Items, wheelIndex).GetComponent<Wheel>(CId.Wheel);
            var move = Mechanic.ArrangeMove(host, cell => cell != wheelIndex, cell => board.GetNeighborIndices(wheelIndex).Contains(cell), Wheel.colorSets[wheel.colorCount]);
            var color = Mechanic.ColorOf(board, move);
            Assert.DoesNotContain(color, wheel.activatedColors);

            host.Run("swap " + move.move.origin + " " + move.move.target);

            Assert.Contains(color, wheel.activatedColors);
        }

        [Fact]
        public void ANibblonianFromTheCompanionEatsItsWayIntoANeighbouringCellEachMove()
        {
            var host = Mechanic.Start(13);
            var board = host.game.GetInstance<IBoard>();
            // The middle of the board.
            int cell = 31;
            Mechanic.PressCompanion(host);

            host.Run("tap " + cell);
            Futurama.Tests.Play.Settle(host);

            var nibblonian = board.GetItemAt(LayerId.Items, cell);
            Assert.Equal(ItemTypeId.Nibblonian, nibblonian.GetComponent<ItemType>(CId.ItemType).id);
            Assert.Contains(nibblonian, host.game.GetInstance<INibblonian>().items);
            var neighbours = board.GetNeighborIndices(cell).ToDictionary(i => i, i => board.GetItemAt(LayerId.Items, i));
            var near = board.GetNeighborIndicesInRadius(cell, 2).SelectMany(ring => ring).Append(cell).ToList();

            Mechanic.Play(host, c => !near.Contains(c));

            int now = nibblonian.GetComponent<BoardPosition>(CId.BoardPosition).index;
            Assert.Same(nibblonian, board.GetItemAt(LayerId.Items, now));
            Assert.Contains(now, neighbours.Keys);
            Assert.DoesNotContain(neighbours[now], Futurama.Tests.Play.Items(board));
        }

        [Fact]
        public void TheCompanionPlacesNoNibblonianWhileTheBoardHoldsTheMostThereMayBe()
        {
            var host = Mechanic.Start(13);
            var board = host.game.GetInstance<IBoard>();
            var items = host.game.GetInstance<INibblonian>().items;
            for (int i = 0; i < host.game.GetInstance<ISettings>().maxNibblonianCount; i++)
            {
                items.Add(new Entity());
            }
            var before = board.GetItemAt(LayerId.Items, 31);
            Mechanic.PressCompanion(host);

            host.Run("tap 31");

            Assert.Same(before, board.GetItemAt(LayerId.Items, 31));
            Assert.Equal(ItemTypeId.Normal, before.GetComponent<ItemType>(CId.ItemType).id);
            Assert.Equal(CompanionState.Activated, host.game.GetInstance<ICompanion>().state);
        }
    }

    /// <summary>
    /// What the mechanic tests share: a seeded start of a level and the choice of a move.
    /// </summary>
    internal static class Mechanic
    {
        public const int Seed = 11;

        public static Host Start(int level)
        {
            var host = Game.Start();
            SeededRandom.SetSeed(Seed);
            Futurama.Tests.Play.StartLevel(host, level);
            return host;
        }

        /// <summary>
        /// Charges the companion and presses its button on the scene's view. The next tap on the
        /// board uses it.
        /// </summary>
        public static void PressCompanion(Host host)
        {
            host.game.GetInstance<ICompanion>().ChargeToFull();
            host.Run("companion");
        }

        /// <summary>
        /// Every move that makes a combo on the board as it stands.
        /// </summary>
        public static List<PossibleMove> Moves(Host host)
        {
            var board = host.game.GetInstance<IBoard>();
            var moves = new List<PossibleMove>();
            host.game.GetInstance<IFindPossibleMovesHelper>().Execute(moves, board.allIndices, false, true);
            return moves.Where(m => m.resultingCombos.Count > 0).ToList();
        }

        /// <summary>
        /// Colours the board without moves (Play.ColorWithoutMoves), then gives it one move among
        /// the cells that the filter allows: a pair of one colour, and a third gem of it one swap
        /// away. The move is played, and the round settles unless told not to.
        /// </summary>
        public static void Play(Host host, Func<int, bool> allowed, bool settle = true)
        {
            var move = ArrangeMove(host, allowed).move;
            host.Run("swap " + move.origin + " " + move.target);
            if (settle)
            {
                Futurama.Tests.Play.Settle(host);
            }
        }

        /// <summary>
        /// On the climbers level: a climber brought right under the top row, which it may not
        /// enter, without a colour, so that no cascade can match it away before it climbs, and a
        /// move away from it; the move makes it reach the top.
        /// </summary>
        public static PossibleMove ArrangeClimberUnderTheTop(Host host)
        {
            var board = host.game.GetInstance<IBoard>();
            int climber = board.FindItemIndicesWithComponent(LayerId.Items, CId.Climbing)[0];
            int top = board.GetGridX(climber) + board.width;
            board.SwapItems(LayerId.Items, climber, top);
            var move = ArrangeMove(host, cell => board.GetGridY(cell) > 4);
            board.GetItemAt(LayerId.Items, top).PreventComponent(CId.ItemColor);
            return move;
        }

        /// <summary>
        /// The pair's first gem is one that the pick allows (any item with a colour), and the
        /// pair takes one of the given colours, by default any gem colour.
        /// </summary>
        public static PossibleMove ArrangeMove(Host host, Func<int, bool> allowed, Func<int, bool> pick = null, ColorId[] colors = null, bool required = true)
        {
            var board = host.game.GetInstance<IBoard>();
            Futurama.Tests.Play.ColorWithoutMoves(board);
            Func<int, ItemColor> gem = i => allowed(i) && board.GetItemAt(LayerId.Items, i).HasComponent(CId.ItemType)
                && board.GetItemAt(LayerId.Items, i).GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal
                ? board.GetItemAt(LayerId.Items, i).GetComponent<ItemColor>(CId.ItemColor) : null;
            foreach (int q in board.allIndices.Where(i => gem(i) != null))
            foreach (int p in board.GetNeighborIndices(q).Where(i => pick == null ? gem(i) != null : pick(i) && board.GetItemAt(LayerId.Items, i).HasComponent(CId.ItemColor)))
            foreach (int r in board.GetNeighborIndices(q).Where(i => i != p && gem(i) != null && !board.GetNeighborIndices(p).Contains(i)))
            foreach (int t in board.GetNeighborIndices(r).Where(i => i != q && gem(i) != null && !board.GetNeighborIndices(q).Contains(i) && !board.GetNeighborIndices(p).Contains(i)))
            {
                var cells = new[] { p, q, t };
                Func<int, ItemColor> colorAt = i => board.GetItemAt(LayerId.Items, i).GetComponent<ItemColor>(CId.ItemColor);
                var others = new[] { p, q }.SelectMany(board.GetNeighborIndices).Where(i => !cells.Contains(i)).ToList();
                foreach (var color in colors ?? new[] { ColorId.Color0, ColorId.Color1, ColorId.Color2, ColorId.Color3, ColorId.Color4 })
                {
                    if (others.Any(i => board.GetItemAt(LayerId.Items, i).HasComponent(CId.ItemColor) && board.GetItemAt(LayerId.Items, i).GetComponent<ItemColor>(CId.ItemColor).id == color))
                    {
                        continue;
                    }
                    var old = cells.Select(i => colorAt(i).id).ToList();
                    foreach (int i in cells)
                    {
                        colorAt(i).id = color;
                    }
                    var move = Moves(host).FirstOrDefault(m => new[] { m.move.origin, m.move.target }.OrderBy(i => i).SequenceEqual(new[] { r, t }.OrderBy(i => i)));
                    if (move != null && move.resultingCombos.Count == 1 && move.resultingCombos[0].items.Count == 3)
                    {
                        return move;
                    }
                    for (int k = 0; k < cells.Length; k++)
                    {
                        colorAt(cells[k]).id = old[k];
                    }
                }
            }
            if (required)
            {
                throw new InvalidOperationException("no move can be arranged");
            }
            return null;
        }

        /// <summary>
        /// Runs frames until the screen stack ends with the given screen, or a while has passed.
        /// </summary>
        public static string Screen(Host host, string screen)
        {
            var uiFlow = host.app.GetInstance<IUIFlow>();
            for (int i = 0; i < 100 && !uiFlow.screenStack.EndsWith(screen); i++)
            {
                host.Run("30");
            }
            return uiFlow.screenStack;
        }

        /// <summary>
        /// The colour of the move's first combo.
        /// </summary>
        public static ColorId ColorOf(IBoard board, PossibleMove move)
        {
            return Futurama.Tests.Play.ItemBeforeSwap(board, move.move, move.resultingCombos[0].items[0]).GetComponent<ItemColor>(CId.ItemColor).id;
        }
    }
}
