using System;
using System.Linq;
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Entitas;
using Xunit;
using Xunit.Abstractions;

namespace Futurama.Tests
{
    public class MoveTests
    {
        private readonly ITestOutputHelper o;
        public MoveTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void ExploreWin()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            o.WriteLine("unlocked " + user.GetWorldLevelIsUnlocked(new WorldLevelPair { world = 0, level = 1 }) + " stars " + user.GetStars(0,0) + " lives " + user.lives);
            host.Run("start level 1");
            var hint = host.game.GetInstance<IHint>();
            var board = host.game.GetInstance<IBoard>();
            var mv = hint.suggestedMoves.First(m => m.resultingCombos.Count > 0);
            var color = board.GetItemAt(LayerId.Items, mv.resultingCombos[0].items.First(i => i != mv.move.origin && i != mv.move.target)).GetComponent<ItemColor>(CId.ItemColor).id;
            var obj = host.game.GetInstance<IObjectives>();
            obj.colorWinningConditions[0] = new ColorWinningCondition { colors = new List<ColorId> { color }, amount = 1 };
            host.Run("swap " + mv.move.origin + " " + mv.move.target);
            var phases = host.game.GetInstance<IGamePhases>();
            string last=""; for (int i = 0; i < 200; i++) { var cur = uiFlow.screenStack + " phase " + (host.game==null? "-" : host.game.GetInstance<IGamePhases>().currentType.ToString()) + " mode " + (host.game==null? "-" : host.game.GetInstance<IRound>().gameMode.ToString()); if (cur!=last) o.WriteLine(i + " " + cur); last=cur; host.Run("30"); } if (false) {
              o.WriteLine(uiFlow.screenStack + " phase " + (host.game==null? "-" : host.game.GetInstance<IGamePhases>().currentType.ToString()) + " mode " + (host.game==null? "-" : host.game.GetInstance<IRound>().gameMode.ToString()));
              host.Run("30");
            }
            o.WriteLine("unlocked " + user.GetWorldLevelIsUnlocked(new WorldLevelPair { world = 0, level = 1 }) + " stars " + user.GetStars(0,0) + " score " + user.GetScore(0,0)+ " lives " + user.lives);
        }
    }
}
