/*
 * Boost tests run the game in a headless host: Game.Start gives a quick app, while Game.StartFull
 * on a new data folder with Game.Reach plays the real start up to a level, so tutorials, gifts and
 * popups apply. In-round boosts are driven either directly through IBoost (Activate, a "tap" for a
 * cell, AcceptAction) or through the host's "boost" and "tap" commands. Play.Settle then lets
 * effects finish before the board, the user's boost amounts and the round statistics are checked.
 * App state (user, settings, UI flow) comes from host.app and round state (board, boost, round)
 * from host.game. Pregame boosts are picked with "pregame" commands and read back through
 * host.Describe().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using Xunit;

namespace Futurama.Tests
{
    public class BoostTests
    {
        [Fact]
        public void ATileClearBoostSpendsOneBoostAndClearsThePickedCell()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            // Two boosts, so one spend shows as 2 to 1 instead of emptying the count.
            user.GetBoostData(BoostType.TileClear).amount = 2;
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            // The item at cell 33 is taken before the boost so the test can check that this very
            // item is gone; "tap 33" picks the same cell.
            var picked = board.GetItemAt(LayerId.Items, 33);
            var boost = host.game.GetInstance<IBoost>();

            // The boost button opens the boost's bubble, the tap picks the cell, the bubble's
            // button accepts.
            boost.Activate(BoostType.TileClear);
            host.Run("tap 33");
            boost.AcceptAction();
            Play.Settle(host);

            // After settling: one boost spent (2 to 1), the picked item gone, one use counted for
            // the round, the boost reset to None and no move taken.
            Assert.Equal(1, user.GetBoostData(BoostType.TileClear).amount);
            Assert.DoesNotContain(picked, Play.Items(board));
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().boostsUsed[BoostType.TileClear]);
            Assert.Equal(BoostType.None, boost.type);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void AnUnlimitedBoostHitsItsTargetsWithoutSpendingABoost()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.GetBoostData(BoostType.Hailstorm).amount = 2;
            // The unlimited period is begun on the app before the round starts, with the boost
            // count still at 2.
            host.app.GetInstance<BeginUnlimitedBoostSignal>().Dispatch(BoostType.Hailstorm, 3600);
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var items = Play.Items(board);
            var boost = host.game.GetInstance<IBoost>();

            boost.Activate(BoostType.Hailstorm);
            boost.AcceptAction();
            Play.Settle(host);

            // The use is still counted in the round's statistics, but the stored amount stays at
            // 2.
            Assert.Equal(2, user.GetBoostData(BoostType.Hailstorm).amount);
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().boostsUsed[BoostType.Hailstorm]);
            int hitCount = host.app.GetInstance<ISettings>().hailstormHitCount;
            // Except keeps the starting items that are no longer on the board, so items that fall
            // in later don't count; at least hailstormHitCount of them must be gone.
            Assert.True(items.Except(Play.Items(board)).Count() >= hitCount);
        }

        [Fact]
        public void AHailstormSpendsOneBoostAndHitsItsCountOfCells()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.GetBoostData(BoostType.Hailstorm).amount = 2;
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var items = Play.Items(board);
            var boost = host.game.GetInstance<IBoost>();

            boost.Activate(BoostType.Hailstorm);
            boost.AcceptAction();

            // The hits land at once: a gem goes, a special is set off; the effect plays after.
            var after = Play.Items(board);
            // Checked before Play.Settle: a hit item counts once, whether it has left the board or
            // carries Activated, so the count must equal hailstormHitCount exactly.
            int hit = items.Count(item => !after.Contains(item) || item.HasComponent(CId.Activated));
            Assert.Equal(host.app.GetInstance<ISettings>().hailstormHitCount, hit);
            // After settling, one boost is spent (2 to 1) and no move is taken.
            Play.Settle(host);
            Assert.Equal(1, user.GetBoostData(BoostType.Hailstorm).amount);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void ASuperDroneDeliverySpendsOneBoostAndDropsItsCountOfBombsThatGoOff()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.GetBoostData(BoostType.SuperDroneDelivery).amount = 2;
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var boost = host.game.GetInstance<IBoost>();

            boost.Activate(BoostType.SuperDroneDelivery);
            boost.AcceptAction();

            // Right after AcceptAction, the dropped bombs are on the board and activated, as many
            // as superDroneDeliveryBoostAmount; settling lets them go off, leaving none activated.
            Assert.Equal(host.app.GetInstance<ISettings>().superDroneDeliveryBoostAmount, ActivatedBombs(board));
            Play.Settle(host);
            Assert.Equal(0, ActivatedBombs(board));
            Assert.Equal(1, user.GetBoostData(BoostType.SuperDroneDelivery).amount);
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().boostsUsed[BoostType.SuperDroneDelivery]);
        }

        [Fact]
        public void AnItemSwapSwapsTheTwoPickedItemsWithoutTakingAMove()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.GetBoostData(BoostType.ItemSwap).amount = 2;
            host.Run("start level 1");
            var board = host.game.GetInstance<IBoard>();
            var boost = host.game.GetInstance<IBoost>();
            // Two far apart gems of one colour: the swap makes no combo, so both stay. The first
            // level's tutorial leaves its top rows out.
            var colors = Play.Colors(board);
            var itemHelper = host.game.GetInstance<IItemHelper>();
            // a is the first Normal gem without an InputBlocking item in its stack; b is the last
            // other Normal gem of a's colour, so the two lie as far apart as the board allows.
            int a = Enumerable.Range(0, board.count).First(i => IsNormal(board, i) && !itemHelper.StackContainsComponent(CId.InputBlocking, i));
            int b = Enumerable.Range(0, board.count).Last(i => i != a && IsNormal(board, i) && colors[i] == colors[a]);
            var itemA = board.GetItemAt(LayerId.Items, a);
            var itemB = board.GetItemAt(LayerId.Items, b);

            boost.Activate(BoostType.ItemSwap);
            host.Run("tap " + a);
            // The first tap only picks; nothing is spent until the second tap makes the swap.
            Assert.Equal(2, user.GetBoostData(BoostType.ItemSwap).amount);
            host.Run("tap " + b);
            Play.Settle(host);

            // Assert.Same checks that the item objects themselves traded cells; one item swap is
            // spent, the boost is cleared and no move is taken.
            Assert.Same(itemB, board.GetItemAt(LayerId.Items, a));
            Assert.Same(itemA, board.GetItemAt(LayerId.Items, b));
            Assert.Equal(1, user.GetBoostData(BoostType.ItemSwap).amount);
            Assert.Equal(BoostType.None, boost.type);
            Assert.Equal(0, host.game.GetInstance<IRound>().moves);
        }

        [Fact]
        public void OnItsIntroductionLevelTheItemSwapsTutorialStepGivesTheBoostFreeToSwapTwoItems()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 7);
            var user = host.app.GetInstance<IUser>();
            Play.StartLevel(host, 7);
            Play.Settle(host);

            // The user was given no item swaps, so a swap that happens with the amount still at 0
            // was the tutorial's free one.
            SwapTwoGemsWithTheItemSwap(host);

            Assert.Equal(0, user.GetBoostData(BoostType.ItemSwap).amount);
        }

        [Fact]
        public void AnItemSwapTheTutorialsLastStepGaveFreeIsUsedFreeThoughItsPressEndedTheTutorial()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 7);
            var user = host.app.GetInstance<IUser>();
            Play.StartLevel(host, 7);
            Play.Settle(host);
            Play.KeepRoundOpen(host);
            // A plain swap instead of the boost moves the tutorial on to its last step.
            Play.Move(host);
            Play.Settle(host);

            // The swap still works and costs nothing, and afterwards the tutorial has no current
            // step.
            SwapTwoGemsWithTheItemSwap(host);

            Assert.Null(host.game.GetInstance<ITutorial>().GetCurrentStep());
            Assert.Equal(0, user.GetBoostData(BoostType.ItemSwap).amount);
        }

        [Fact]
        public void PregameBoostsPressedOnTheStartScreenAreAppliedAtTheRoundsStartAndDeductedOnceUnlessFree()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 4);
            var user = host.app.GetInstance<IUser>();
            var drone = BoostType.SuperDroneBulletBombRainbow;
            var precharge = BoostType.PrechargeCompanion;
            user.GetBoostData(precharge).amount = 2;
            // The marker unlocks the precharge's pregame row.
            user.progressMarkers.Add(ProgressMarkerHelper.GetMarkerForBoostUnlocked(precharge));
            // Level 4 is where the drone's boost is introduced, and there it is free.
            host.Run("start level 4");
            // Each pregame row reads name, state, then its count or free.
            Assert.Contains("SuperDroneBulletBombRainbow Unlocked free | PrechargeCompanion Unlocked 2 | ColorSort Locked 0", host.Describe());

            host.Run("pregame SuperDroneBulletBombRainbow");
            host.Run("pregame PrechargeCompanion");
            // A locked boost takes no pick.
            host.Run("pregame ColorSort");
            // Picking shows the precharge as 1 while the user's stored amount stays at 2 until the
            // round uses it (checked below).
            Assert.Contains("SuperDroneBulletBombRainbow Activated free | PrechargeCompanion Activated 1 | ColorSort Locked 0", host.Describe());
            host.Run("press OnStart");
            // OnSkip passes the level's comic, as in StartLevelFour.
            host.Run("press OnSkip");

            // Level 4 holds none of the drone's items of its own.
            var board = host.game.GetInstance<IBoard>();
            Assert.Equal(1, Count(board, ItemTypeId.Bomb));
            Assert.Equal(1, Count(board, ItemTypeId.Bullet));
            Assert.Equal(1, Count(board, ItemTypeId.Rainbow));
            // The precharge has readied the companion at the round's start, and its amount is
            // still 2 at this point.
            Assert.Equal(CompanionState.Ready, host.game.GetInstance<ICompanion>().state);
            Assert.Equal(2, user.GetBoostData(precharge).amount);

            // The round has two moves: the first deducts, the loss after the second does not
            // deduct again.
            host.game.GetInstance<IRound>().maxMoves = 2;
            // The first move deducts the precharge to 1; the free drone boost leaves its amount at
            // 0.
            Play.Move(host);
            Assert.Equal(1, user.GetBoostData(precharge).amount);
            Assert.Equal(0, user.GetBoostData(drone).amount);
            Play.Move(host);
            // After "30" the round is lost; the loss leaves the precharge at 1, and the statistics
            // show one use of each.
            host.Run("30");
            Assert.Equal(PhaseType.Losing, host.game.GetInstance<IGamePhases>().currentType);
            Assert.Equal(1, user.GetBoostData(precharge).amount);
            var used = host.game.GetInstance<ILastRoundStatistics>().boostsUsed;
            Assert.Equal(1, used[precharge]);
            Assert.Equal(1, used[drone]);
        }

        [Fact]
        public void TheStartScreenBeforeLevel9OffersThePrechargeAndTheColourSortAndTheRoundAppliesBoth()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 9);
            // Gifted by the first win of level 5, where the precharge is introduced.
            host.app.GetInstance<IUser>().GetBoostData(BoostType.PrechargeCompanion).amount = 3;
            // Level 9 is where the colour sort is introduced.
            host.Run("start level 9");
            Assert.Contains("PrechargeCompanion Unlocked 3 | ColorSort Unlocked free", host.Describe());

            host.Run("pregame PrechargeCompanion");
            host.Run("pregame ColorSort");
            host.Run("press OnStart");

            // executedBoosts lists the pregame boosts the round applied after OnStart; the Ready
            // companion is the precharge's effect.
            var executed = host.game.GetInstance<IPregameBoost>().executedBoosts;
            Assert.Contains(BoostType.PrechargeCompanion, executed);
            Assert.Contains(BoostType.ColorSort, executed);
            Assert.Equal(CompanionState.Ready, host.game.GetInstance<ICompanion>().state);
        }

        [Fact]
        public void TheColourSortSortsTheColoursOfTheGemsItMayRecolourDownTheBoardColumnByColumn()
        {
            var host = Game.Start();
            host.Run("start level 1");
            var board = host.game.GetInstance<IBoard>();
            Play.ColorWithoutMoves(board);
            var gems = new List<Entitas.Entity>();
            // Gems are gathered column by column (x outer, y inner), the order the sort must
            // follow; only items with a colour that may be reshuffled count.
            for (int x = 0; x < board.width; x++)
            {
                for (int y = 0; y < board.height; y++)
                {
                    var item = board.GetItemAt(LayerId.Items, board.GetIndex(x, y));
                    if (item.HasComponent(CId.ItemColor) && item.HasComponent(CId.Reshuffleable))
                    {
                        gems.Add(item);
                    }
                }
            }
            // A gem that blocks recolouring keeps its colour.
            var kept = gems[gems.Count / 2];
            gems.Remove(kept);
            kept.EnsureComponent(CId.PreventColorChanging);
            var keptColor = kept.GetComponent<ItemColor>(CId.ItemColor).id;
            // sorted holds the ItemColor component objects themselves, so after the dispatch it
            // reads the ids the sort wrote into them; colors holds the same ids in ascending
            // order, so ids 2, 0, 1 down the board must become 0, 1, 2.
            var sorted = gems.ConvertAll(gem => gem.GetComponent<ItemColor>(CId.ItemColor));
            var colors = sorted.Select(c => c.id).OrderBy(c => c).ToList();

            host.game.GetInstance<HandleColorSortSignal>().Dispatch();

            Assert.Equal(colors, sorted.Select(c => c.id).ToList());
            // The kept gem, taken from the middle of the list and marked PreventColorChanging,
            // must keep its colour.
            Assert.Equal(keptColor, kept.GetComponent<ItemColor>(CId.ItemColor).id);
        }

        [Fact]
        public void TheFirstWinOfABoostsIntroductionLevelGiftsTheBoostBeforeTheWonScreenAndALaterWinDoesNot()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 3);
            var uiFlow = host.app.GetInstance<IUIFlow>();
            // tileClear is the user's record itself, so its amount is read live after each win; on
            // a new data folder it starts at 0, so after the gift it equals giftAmount.
            var tileClear = host.app.GetInstance<IUser>().GetBoostData(BoostType.TileClear);
            int gift = host.app.GetInstance<IBoostsConfig>().GetConfig(BoostType.TileClear).giftAmount;
            Play.StartLevel(host, 3);

            Play.WinWithOneMove(host);
            Assert.Equal("Game/BoostGift", Mechanic.Screen(host, "/BoostGift"));
            Assert.Equal(gift, tileClear.amount);
            host.Run("press OnContinue");
            Assert.Equal("Game/Won", uiFlow.screenStack);

            // The replay waits for the won screen's buttons, retries and starts from the start
            // screen; the second win goes straight to Won and leaves the amount at the single
            // gift.
            Play.UntilButtonsUnlock(host);
            host.Run("press OnRetry");
            host.Run("press OnStart");
            Mechanic.Screen(host, "Game");
            Play.WinWithOneMove(host);
            Assert.Equal("Game/Won", Mechanic.Screen(host, "/Won"));
            Assert.Equal(gift, tileClear.amount);
        }

        [Fact]
        public void WithTheUnlockedPopupOnABoostsIntroductionLevelOpensOnItOnceAndItsContinueGoesOnToTheLevel()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 4);
            // The popup is switched on in the settings before the level is started.
            host.app.GetInstance<ISettings>().showBoostUnlockedPopup = true;
            var uiFlow = host.app.GetInstance<IUIFlow>();

            host.Run("start level 4");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/BoostUnlocked", uiFlow.screenStack);
            // It goes on to the start screen (over the map: level 4 opens with an unseen comic),
            // whose pregame row unlocks the boost.
            host.Run("press OnContinue");
            Assert.EndsWith("/Start", uiFlow.screenStack);

            // Cancelling and starting again shows the start screen straight away: the popup opens
            // only once.
            host.Run("press OnCancel");
            host.Run("start level 4");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/Start", uiFlow.screenStack);
        }

        [Fact]
        public void TheBoostBubblesInfoButtonShowsTheBoostsInfoWhoseCloseGoesBackToTheRound()
        {
            var host = StartLevelFour();
            host.app.GetInstance<IUser>().GetBoostData(BoostType.TileClear).amount = 2;
            var uiFlow = host.app.GetInstance<IUIFlow>();

            // The host's boost command selects TileClear, and info presses the bubble's info
            // button.
            host.Run("boost TileClear");
            host.Run("info");
            Assert.Equal("Game/BoostInfo", uiFlow.screenStack);
            Assert.Equal(BoostType.TileClear, host.app.GetInstance<IUIState>().boostInfo.boostType);

            // Closing returns to the round with TileClear still the selected boost.
            host.Run("press OnClose");
            Assert.Equal("Game", uiFlow.screenStack);
            Assert.Equal(BoostType.TileClear, host.game.GetInstance<IBoost>().type);
        }

        [Fact]
        public void TheStartScreensBoostInfoButtonShowsThePregameBoostsWithTheLockedOnesLockedAndItsCloseGoesBack()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 4);
            var uiFlow = host.app.GetInstance<IUIFlow>();
            host.Run("start level 4");

            host.Run("press OnShowBoostInfo");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/Start/PreGameBoostInfo", uiFlow.screenStack);
            // The drone's boost is unlocked at level 4, the other two later.
            var rows = UnityEngine.Object.FindObjectOfType<PreGameBoostInfoView>().items;
            Assert.Equal(new[] { false, true, true }, rows.Select(row => row.lockIcon.activeSelf));

            // Close goes back to the start screen underneath.
            host.Run("press OnClose");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/Start", uiFlow.screenStack);
        }

        /// <summary>
        /// The app's own start with the levels before 4 won, and level 4 played from its start
        /// screen (it opens with an unseen comic), whose pregame row unlocks the boosts
        /// introduced so far.
        /// </summary>
        internal static Headless.Host StartLevelFour()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 4);
            host.Run("start level 4");
            // Play shows the level's comic; skipping it starts the round.
            host.Run("press OnStart");
            host.Run("press OnSkip");
            return host;
        }

        /// <summary>
        /// Presses the item swap and taps two far apart gems of one colour: the swap makes no
        /// combo, so both stay, swapped.
        /// </summary>
        private static void SwapTwoGemsWithTheItemSwap(Headless.Host host)
        {
            var board = host.game.GetInstance<IBoard>();
            var colors = Play.Colors(board);
            // a is the first Normal item, and b is the last other Normal item of a's colour.
            int a = Enumerable.Range(0, board.count).First(i => IsNormal(board, i));
            int b = Enumerable.Range(0, board.count).Last(i => i != a && IsNormal(board, i) && colors[i] == colors[a]);
            var itemA = board.GetItemAt(LayerId.Items, a);
            var itemB = board.GetItemAt(LayerId.Items, b);

            // The swap goes through the host's boost and tap commands, and Assert.Same checks that
            // the item objects traded cells.
            host.Run("boost ItemSwap");
            host.Run("tap " + a);
            host.Run("tap " + b);
            Play.Settle(host);

            Assert.Same(itemB, board.GetItemAt(LayerId.Items, a));
            Assert.Same(itemA, board.GetItemAt(LayerId.Items, b));
        }

        private static bool IsNormal(IBoard board, int index)
        {
            // Only an item with an ItemType component is read, so a cell without one counts as not
            // Normal.
            var item = board.GetItemAt(LayerId.Items, index);
            return item.HasComponent(CId.ItemType) && item.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Normal;
        }

        private static int Count(IBoard board, ItemTypeId type)
        {
            // Counts the board's items of the given type, here the drone's bomb, bullet and
            // rainbow.
            return Play.Items(board).Count(item => item.HasComponent(CId.ItemType) && item.GetComponent<ItemType>(CId.ItemType).id == type);
        }

        private static int ActivatedBombs(IBoard board)
        {
            // Bombs are counted only while they carry Activated, so the count falls to 0 once they
            // have gone off.
            return Play.Items(board).Count(item => item.HasComponent(CId.Activated)
                && item.HasComponent(CId.ItemType) && item.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.Bomb);
        }
    }
}
