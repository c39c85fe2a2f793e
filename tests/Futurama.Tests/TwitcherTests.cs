using System;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Xunit;
using Xunit.Abstractions;

namespace Futurama.Tests
{
    public class TwitcherTests
    {
        private readonly ITestOutputHelper o;
        public TwitcherTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Explore()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            o.WriteLine(host.Describe() + " highest " + user.highestWorldLevel.world + "/" + user.highestWorldLevel.level);
            host.Run("start level 1");
            for (int i = 0; i < 25 && host.game != null; i++)
            {
                var hint = host.game.GetInstance<IHint>();
                if (hint.suggestedMoves.Count == 0) { host.Run("30"); o.WriteLine("nohint " + host.Describe().Split('\n')[0]); continue; }
                var best = hint.suggestedMoves.OrderByDescending(m => m.resultingCombos.Count).First().move;
                host.Run("swap " + best.origin + " " + best.target);
                o.WriteLine(string.Join(" | ", host.Describe().Split('\n').Take(3)));
            }
            for (int k = 0; k < 10; k++) { host.Run("300"); o.WriteLine(host.Describe().Split('\n')[0] + " phase " + (host.game == null ? "-" : host.game.GetInstance<IGamePhases>().currentType.ToString())); }
            o.WriteLine(host.Describe() + " highest " + user.highestWorldLevel.world + "/" + user.highestWorldLevel.level);
        }
    }
}
