using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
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
            user.GetBoostData(BoostType.TileClear).amount = 2;
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var picked = board.GetItemAt(LayerId.Items, 33);
            var boost = host.game.GetInstance<IBoost>();

            // The boost button opens the boost's bubble, the tap picks the cell, the bubble's
            // button accepts.
            boost.Activate(BoostType.TileClear);
            host.Run("tap 33");
            boost.AcceptAction();
            Play.Settle(host);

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
            host.app.GetInstance<BeginUnlimitedBoostSignal>().Dispatch(BoostType.Hailstorm, 3600);
            host.Run("start level 1");
            Play.KeepRoundOpen(host);
            var board = host.game.GetInstance<IBoard>();
            var items = Play.Items(board);
            var boost = host.game.GetInstance<IBoost>();

            boost.Activate(BoostType.Hailstorm);
            boost.AcceptAction();
            Play.Settle(host);

            Assert.Equal(2, user.GetBoostData(BoostType.Hailstorm).amount);
            Assert.Equal(1, host.game.GetInstance<ILastRoundStatistics>().boostsUsed[BoostType.Hailstorm]);
            int hitCount = host.app.GetInstance<ISettings>().hailstormHitCount;
            Assert.True(items.Except(Play.Items(board)).Count() >= hitCount);
        }

        [Fact]
        public void BuyingABoostWithTooLittleCurrencyLeavesTheBoostsAndTheCurrencyAsTheyAre()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var package = host.app.GetInstance<IBoostsConfig>().GetConfig(BoostType.TileClear).packages[0];
            var buyBoosts = host.app.GetInstance<BuyBoostsSignal>();
            int amount = user.GetBoostData(BoostType.TileClear).amount;
            int bought = 0;

            user.currency = package.price - 1;
            buyBoosts.Dispatch(true, () => bought++, BoostType.TileClear, package);
            host.Run("30");

            Assert.Equal(amount, user.GetBoostData(BoostType.TileClear).amount);
            Assert.Equal(package.price - 1, user.currency);
            Assert.Equal(0, bought);

            user.currency = package.price;
            buyBoosts.Dispatch(true, () => bought++, BoostType.TileClear, package);

            Assert.Equal(amount + package.amount, user.GetBoostData(BoostType.TileClear).amount);
            Assert.Equal(0, user.currency);
            Assert.Equal(1, bought);
        }
    }
}
