/*
 * Checks what a round starts with: level 1's board size, fixed items and move limit; level lookup
 * returning null for an unknown index or name; the HUD's move count and hint message; and a quiet
 * load of a plain level next to the boss level's HUD. Board cells are addressed by one row-major
 * index, y * width + x, through the two helpers at the end.
 */
using System;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Entitas;
using Xunit;

namespace Futurama.Tests
{
    public class RoundStartTests
    {
        [Fact]
        public void LevelOneStartsWithTheLevelsSizeAndItsFixedItems()
        {
            var host = Game.Start();

            host.Run("start level 1");

            Assert.NotNull(host.game);
            var board = host.game.GetInstance<IBoard>();
            // A 7-wide board puts (3, 4) at index 4 * 7 + 3 = 31 and (3, 6) at 45.
            Assert.Equal(7, board.width);
            Assert.Equal(9, board.height);
            Assert.Equal(ItemTypeId.Bomb, TypeAt(board, 3, 4));
            Assert.Equal(ItemTypeId.Bullet, TypeAt(board, 3, 6));
            Assert.Equal(ColorId.Color2, ColorAt(board, 1, 2));
            Assert.Equal(ColorId.Color2, ColorAt(board, 5, 2));
            // Level 1 allows 30 moves.
            Assert.Equal(30, host.game.GetInstance<IRound>().maxMoves);
        }

        [Fact]
        public void ALevelTheIndexDoesNotHoldIsReportedAsMissing()
        {
            var host = Game.Start();
            var levels = host.app.GetInstance<ILevelDataProvider>();

            // Index 0 is level 1, while index 99 and the unknown name both come back null.
            Assert.NotNull(levels.GetLevelFromConfig(levels.currentWorldId, 0));
            Assert.Null(levels.GetLevelFromConfig(levels.currentWorldId, 99));
            Assert.Null(levels.GetLevelFromConfig(levels.currentWorldId, "no_such_level"));
        }

        [Fact]
        public void TheGameHUDShowsTheRoundsMovesAndAfterRepeatedSwapsWithoutAMatchTheHintMessage()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            Game.Reach(host, 3);
            Play.StartLevel(host, 3);
            var hud = UnityEngine.Object.FindObjectOfType<GameHUDView>();
            Assert.Equal("20", hud.movesLabel.text);
            Play.ColorWithoutMoves(host.game.GetInstance<IBoard>());
            string hint = host.app.GetInstance<ILocalizationService>().GetText(LocalizationKey.HINT_MATCH_CORRECT_AMOUNT);
            // The limit comes from the current progressive settings. The loop sends exactly that
            // many non-matching swaps and checks before each one that the hint is not yet shown.
            int before = host.app.GetInstance<ISettings>().progressive.current.illegalMovesBeforeShowingHint;

            for (int i = 0; i < before; i++)
            {
                Assert.NotEqual(hint, hud.gameMessageLabel.text);
                host.Run("swap 22 29");
            }

            Assert.Equal(hint, hud.gameMessageLabel.text);
            // The rejected swaps used no moves: the counter still reads 20.
            Assert.Equal("20", hud.movesLabel.text);
        }

        [Fact]
        public void APlainLevelsRoundLoadsWithoutAnExceptionAndTheBossLevelsDrawsItsBossBattleHUD()
        {
            var log = new System.IO.StringWriter();
            var error = Console.Error;
            // Standard error is redirected so that anything logged while the level loads can be
            // searched. The finally block restores it even if starting the level throws.
            Console.SetError(log);
            try
            {
                var host = Game.StartFull(Game.NewDataFolder());
                Game.Reach(host, 2);
                Play.StartLevel(host, 2);
            }
            finally
            {
                Console.SetError(error);
            }
            // Any logged text containing "Exception" fails the test.
            Assert.DoesNotContain("Exception", log.ToString());

            var boss = Game.StartFull(Game.NewDataFolder());
            Game.Reach(boss, 6);
            Play.StartLevel(boss, 6);
            var progress = UnityEngine.Object.FindObjectOfType<BossBattleHUDView>().playerProgressView;
            // The boss HUD has a character name filled in.
            Assert.False(string.IsNullOrEmpty(progress.characterComponent.characterName.text));
        }

        /// <summary>
        /// For example, (3, 6) on a 7-wide board is item index 6 * 7 + 3 = 45.
        /// </summary>
        private static ItemTypeId TypeAt(IBoard board, int x, int y)
        {
            Entity item = board.GetItemAt(LayerId.Items, y * board.width + x);
            return item.GetComponent<ItemType>(CId.ItemType).id;
        }

        private static ColorId ColorAt(IBoard board, int x, int y)
        {
            Entity item = board.GetItemAt(LayerId.Items, y * board.width + x);
            return item.GetComponent<ItemColor>(CId.ItemColor).id;
        }
    }
}
