/*
 * Covers the platform sign-in paths and what each one grants or keeps: Facebook login from the
 * inbox tab and from the popup after a won level; a world-mastery achievement earned while signed
 * out; and signing in as another player, which raises the conflict screen. The login reward is
 * checked to be given once, both within one host and across two hosts started on the same data
 * folder.
 */
using System;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Alsanor.Futurama;
using Xunit;

namespace Futurama.Tests
{
    public class SocialTests
    {
        [Fact]
        public void TheInboxsFacebookButtonLogsInAndGrantsTheRewardOnceWhileTheOtherFacebookCallsFail()
        {
            // Kept so that a second host can start on the same saved data.
            string data = Game.NewDataFolder();
            var host = Game.StartFull(data);
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;
            int reward = host.app.GetInstance<ISettings>().facebookLogin.currencyReward;
            host.Run("press OnSwitchTab 1");

            host.Run("press OnLogin");

            Assert.EndsWith("/RewardPopup", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(currency + reward, user.currency);
            Assert.Contains(ShipId.HotRod, user.shipData.unlockedShipSkins);
            host.Run("press OnClose");
            // The friends could not be fetched: nobody to ask for lives.
            Assert.Contains("statusLabel \"Your inbox is empty.\"", host.Describe());

            // A second host on the same folder still logs in, but the currency is unchanged and no
            // reward popup appears, so the reward was recorded as given.
            var next = Game.StartFull(data);
            next.Run("press OnSwitchTab 1");
            next.Run("press OnLogin");
            Assert.Equal(FacebookState.LoggedIn, next.app.GetInstance<IFacebookService>().state);
            Assert.Equal(currency + reward, next.app.GetInstance<IUser>().currency);
            Assert.DoesNotContain("RewardPopup", next.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void TheFacebookPopupAfterAWonLevelGivesTheLoginRewardOnceAndGoes()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var settings = host.app.GetInstance<ISettings>();
            // The popup follows a won level from level afterLevel on.
            int level = settings.facebookLogin.afterLevel;
            Game.Reach(host, level);
            Play.WinLevel(host, level);
            host.Run("press OnNext");
            // The popup is the only screen on the stack.
            Assert.Equal("FacebookLogin", uiFlow.screenStack);
            int currency = user.currency;

            host.Run("press OnLogin");

            Assert.EndsWith("/RewardPopup", uiFlow.screenStack);
            Assert.Equal(currency + settings.facebookLogin.currencyReward, user.currency);
            Assert.Contains(ShipId.HotRod, user.shipData.unlockedShipSkins);
            host.Run("press OnClose");
            Assert.DoesNotContain("FacebookLogin", uiFlow.screenStack);

            // Signed in, the popup shown again has no connect button: the reward is given once.
            host.Run("event !ShowFacebookLogin");
            // The signed-in popup has no OnLogin button, so pressing it throws.
            Assert.Throws<ArgumentException>(() => host.Run("press OnLogin"));
            Assert.Equal(currency + settings.facebookLogin.currencyReward, user.currency);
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

            Play.WinLevel(host, 1);

            // Recorded, and false: not reported to the platform, so reported at the next sign-in.
            Assert.False(Achievements().GetBoolean(AchievementID.MasteryWorld(0), true));

            host.app.GetInstance<ISocialIdentityService>().ForceValidateIdentities();
            host.Run("1");

            // With a default of false, this passes only when the entry exists and is now true.
            Assert.True(Achievements().GetBoolean(AchievementID.MasteryWorld(0), false));
        }

        [Fact]
        public void SigningInAsAnotherPlayerRaisesTheConflictScreenWhoseNewProgressChoiceResetsToIt()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var social = host.app.GetInstance<ISocialIdentityService>();
            user.SetScore(0, 0, 100);
            user.SetStars(0, 0, 3);
            try
            {
                host.Run("press OnSwitchTab 0");
                host.Run("press OnLogin 2");
                Assert.Equal(SocialIdentityService.LoginState.LoggedIn, social.loginState);
                host.Run("player other-player Other");
                host.Run("press OnLogin 2");

                // This press comes after the platform player has changed, and it is the one that
                // must raise the conflict.
                host.Run("press OnLogin 2");

                Assert.EndsWith("/IdentityConflict", host.app.GetInstance<IUIFlow>().screenStack);
                Assert.Contains("chooseNewLabel \"Start anew as Other\"", host.Describe());
                host.Run("press OnChooseNewId");
                host.Run("400");
                // The new player's progress is a first session's.
                Assert.False(user.HasScore(0, 0));
                Assert.StartsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
                Assert.Equal(SocialIdentityService.LoginState.LoggedIn, social.loginState);
            }
            finally
            {
                ((UnityEngine.SocialPlatforms.LocalUser)UnityEngine.Social.localUser).SignIn("local-player", "Player");
            }
        }

        /// <summary>
        /// Reads the saved achievement data from secure storage and returns its
        /// "unlockedAchievements" node, which holds one boolean per achievement ID.
        /// </summary>
        private static JSONNode Achievements()
        {
            JSONNode saved = JSON.Deserialize(File.ReadAllText(Path.Combine(StoragePaths.SecureStoragePath, "achievementsPersistentData")));
            return saved.GetNode("unlockedAchievements");
        }
    }
}
