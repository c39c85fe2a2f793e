using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Utils;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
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

            Play.WinLevel(host, 1);

            // Recorded, and false: not reported to the platform, so reported at the next sign-in.
            Assert.False(Achievements().GetBoolean(AchievementID.MasteryWorld(0), true));

            host.app.GetInstance<ISocialIdentityService>().ForceValidateIdentities();
            host.Run("1");

            Assert.True(Achievements().GetBoolean(AchievementID.MasteryWorld(0), false));
        }

        [Fact]
        public void WinningALevelSignedInUnlocksItsAchievement()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            for (int level = 1; level < user.GetMaxStarsForWorld(0) / 3; level++)
            {
                user.SetStars(0, level, 3);
            }
            // As the sign-in button does: the platform's player signs in.
            var social = host.app.GetInstance<ISocialIdentityService>();
            social.ForceValidateIdentities();
            Assert.Equal(SocialIdentityService.LoginState.LoggedIn, social.loginState);

            Play.WinLevel(host, 1);

            Assert.True(Achievements().GetBoolean(AchievementID.MasteryWorld(0), false));
        }

        [Fact]
        public void AnIdentityConflictWhereTheNewProgressIsChosenResetsToIt()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            var social = host.app.GetInstance<ISocialIdentityService>();
            var platform = new DummyIdentityProvider();
            ((SocialIdentityService)social).identityProvider = platform;
            platform.SetPassport("first-player", "First");
            social.ForceValidateIdentities();
            user.SetScore(0, 0, 100);
            user.SetStars(0, 0, 3);
            // The platform now signs in another player, whom no progress belongs to yet.
            platform.SetPassport("other-player", "Other");
            social.ForceValidateIdentities();
            Assert.True(host.app.GetInstance<IUIState>().identityConflict.shouldShowResolvePopup);

            // The world map, once loaded, raises the popup; the player takes the new identity.
            ConflictScreen screen = ConflictScreen.Mediate(host);
            host.app.GetInstance<ILoadingScreenService>().FinishLoading(() => host.Run("event !ResolveIdentityConflict"));
            host.Run("60");
            Assert.NotNull(screen.chooseNew);
            screen.chooseNewId();
            host.Run("60");

            // The new player's progress is a first session's.
            Assert.False(user.HasScore(0, 0));
            Assert.StartsWith("Game/", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(SocialIdentityService.LoginState.LoggedIn, social.loginState);
            // The new identity is now the state's own: signing in again raises no conflict.
            host.app.GetInstance<IUIState>().identityConflict.shouldShowResolvePopup = false;
            social.ForceValidateIdentities();
            Assert.False(host.app.GetInstance<IUIState>().identityConflict.shouldShowResolvePopup);
        }

        private static JSONNode Achievements()
        {
            JSONNode saved = JSON.Deserialize(File.ReadAllText(Path.Combine(StoragePaths.SecureStoragePath, "achievementsPersistentData")));
            return saved.GetNode("unlockedAchievements");
        }

        /// <summary>
        /// The identity conflict screen: its layout keeps the texts and the buttons' handlers.
        /// </summary>
        private class ConflictScreen : WireableView, IIdentityConflictView
        {
            public string chooseNew;

            public Action chooseCurrentId { get; set; }
            public Action chooseNewId { get; set; }
            public string titleText { set { } }
            public string infoText { set { } }
            public string chooseCurrentText { set { } }
            public string chooseNewText { set { chooseNew = value; } }

            public static ConflictScreen Mediate(Headless.Host host)
            {
                var layout = new UnityEngine.GameObject("IdentityConflictLayout").AddComponent<ConflictScreen>();
                var managed = new UnityEngine.GameObject("IdentityConflict").AddComponent<ManagedView>();
                managed.viewId = "Prefabs/UI/IdentityConflict";
                managed._portraitScreen = layout;
                host.app.GetInstance<MediateViewSignal>().Dispatch(managed);
                return (ConflictScreen)managed.currentView;
            }
        }
    }
}
