using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using Xunit;

namespace Futurama.Tests
{
    public class RoundEndTests
    {
        [Fact]
        public void ALevelWonInOneMoveStoresItsScoreAndStarsAndUnlocksTheNextLevel()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            int lives = user.lives;
            var nextLevel = new WorldLevelPair { world = 0, level = 1 };
            Assert.False(user.GetWorldLevelIsUnlocked(nextLevel));
            host.Run("start level 1");
            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0);
            var board = host.game.GetInstance<IBoard>();
            int matched = match.resultingCombos[0].items.First(i => i != match.move.origin && i != match.move.target);
            var matchColor = board.GetItemAt(LayerId.Items, matched).GetComponent<ItemColor>(CId.ItemColor).id;
            // One item of the colour the move matches is all the objective asks.
            host.game.GetInstance<IObjectives>().colorWinningConditions[0] = new ColorWinningCondition { colors = new List<ColorId> { matchColor }, amount = 1 };
            var uiFlow = host.app.GetInstance<IUIFlow>();

            host.Run("swap " + match.move.origin + " " + match.move.target);
            for (int i = 0; i < 100 && !uiFlow.screenStack.EndsWith("/Won"); i++)
            {
                host.Run("30");
            }

            Assert.EndsWith("/Won", uiFlow.screenStack);
            int score = host.game.GetInstance<IScore>().amount;
            int stars = host.app.GetInstance<ILevelDataProvider>().currentLevel.GetStarsForScore(score);
            Assert.True(stars > 0);
            Assert.Equal(score, user.GetScore(0, 0));
            Assert.Equal(stars, user.GetStars(0, 0));
            Assert.True(user.GetWorldLevelIsUnlocked(nextLevel));
            Assert.Equal(lives, user.lives);
        }

        [Fact]
        public void ALevelLostOnMovesAndGivenUpTakesOneLife()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            int lives = user.lives;
            Play.LoseOnMoves(host);

            // The extra-moves screen's give-up button.
            host.Run("event ExtraMoves!Quit");
            host.app.GetInstance<HandleGiveUpSignal>().Dispatch();
            host.Run("event !ContinueToLost");

            Assert.EndsWith("/Lost", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(lives - 1, user.lives);
            Assert.False(user.HasScore(0, 0));
        }

        [Fact]
        public void TakingTheExtraMovesContinuesTheSameRoundWithTheAddedMoves()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            Play.LoseOnMoves(host);
            var round = host.game.GetInstance<IRound>();
            int score = host.game.GetInstance<IScore>().amount;
            var package = host.app.GetInstance<IPricing>().GetPostGamePackage(0);
            user.currency = package.price;

            // The extra-moves screen's buy button.
            host.app.GetInstance<BuyExtraMovesSignal>().Dispatch(true);
            host.Run("30");

            Assert.Equal("Game", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Same(round, host.game.GetInstance<IRound>());
            Assert.Equal(1 + package.moves, round.maxMoves);
            Assert.Equal(0, user.currency);
            Assert.Equal(PhaseType.ReceivingInput, host.game.GetInstance<IGamePhases>().currentType);

            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0).move;
            host.Run("swap " + match.origin + " " + match.target);
            Play.Settle(host);

            Assert.Equal(2, round.moves);
            Assert.True(host.game.GetInstance<IScore>().amount > score);
        }
    }
}
