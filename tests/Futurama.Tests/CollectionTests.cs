using System;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Xunit;
using Xunit.Abstractions;

namespace Futurama.Tests
{
    public class CollectionTests
    {
        private readonly ITestOutputHelper o;
        public CollectionTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Explore()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            var collections = host.app.GetInstance<ICollections>();
            o.WriteLine("highest " + user.highestWorldLevel + " unlock " + collections.unlockWorldLevel + " n " + collections.collections.Count);
            host.Run("start level 1");
            host.Run("signal HandleMatchEnd Won 1000");
            o.WriteLine(host.Describe().Split('\n')[0]);
            o.WriteLine("highest " + user.highestWorldLevel + " rounds " + user.collectionsData.roundsPlayedInPeriod + " toClaim " + string.Join(",", user.collectionsData.cardsToClaim));
        }
    }
}
