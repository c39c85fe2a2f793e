using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Xunit;

namespace Futurama.Tests
{
    public class SocialTests
    {
        [Fact]
        public void TheFirstFacebookLoginGrantsItsRewardOnceAndASecondGrantsNothing()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var facebook = host.app.GetInstance<IFacebookService>();
            int currency = user.currency;
            int reward = host.app.GetInstance<ISettings>().facebookLogin.currencyReward;

            facebook.Login();
            host.Frames(10);

            Assert.Equal(FacebookState.LoggedIn, facebook.state);
            Assert.Equal(currency + reward, user.currency);
            Assert.Contains(ShipId.HotRod, user.shipData.unlockedShipSkins);
            Assert.True(user.recievedFacebookLoginReward);

            facebook.Logout();
            facebook.Login();
            host.Frames(10);

            Assert.Equal(FacebookState.LoggedIn, facebook.state);
            Assert.Equal(currency + reward, user.currency);
        }

        [Fact]
        public void MasteringAWorldSignedOutKeepsItsAchievementPending()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            // Every level of the world holds its three stars but the first, which the win brings.
            for (int level = 1; level < user.GetMaxStarsForWorld(0) / 3; level++)
            {
                user.SetStars(0, level, 3);
            }
            Assert.Equal(SocialIdentityService.LoginState.LoggedOut, host.app.GetInstance<ISocialIdentityService>().loginState);

            WinLevel(host, 1);

            // Recorded, and false: not reported to the platform, so reported at the next sign-in.
            JSONNode saved = JSON.Deserialize(File.ReadAllText(Path.Combine(StoragePaths.SecureStoragePath, "achievementsPersistentData")));
            JSONNode unlocked = saved.GetNode("unlockedAchievements");
            Assert.False(unlocked.GetBoolean(AchievementID.MasteryWorld(0), true));
        }

        private static void WinLevel(Headless.Host host, int number)
        {
            host.Run("start level " + number);
            var match = host.game.GetInstance<IHint>().suggestedMoves.First(m => m.resultingCombos.Count > 0);
            var board = host.game.GetInstance<IBoard>();
            int matched = match.resultingCombos[0].items.First(i => i != match.move.origin && i != match.move.target);
            var matchColor = board.GetItemAt(LayerId.Items, matched).GetComponent<ItemColor>(CId.ItemColor).id;
            // One item of the colour the move matches is all the objective asks.
            var objectives = host.game.GetInstance<IObjectives>();
            objectives.colorWinningConditions[0] = new ColorWinningCondition { colors = new List<ColorId> { matchColor }, amount = 1 };
            var uiFlow = host.app.GetInstance<IUIFlow>();
            host.Run("swap " + match.move.origin + " " + match.move.target);
            for (int i = 0; i < 100 && !uiFlow.screenStack.EndsWith("/Won"); i++)
            {
                host.Run("30");
            }
            Assert.EndsWith("/Won", uiFlow.screenStack);
        }
    }
}
