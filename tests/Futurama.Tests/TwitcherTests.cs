/*
 * Each test builds a host, either a plain start or a full start on its own data folder, and sets
 * the player's score or the feed's times directly. It then dispatches app signals or runs text
 * commands such as background, resume and press, and checks the feed's items, the screen stack or
 * the scheduled times. Time checks read DateTime.Now before and after the action, so their ranges
 * hold whatever the wall-clock time of the run.
 */
using System;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Headless;
using UnityEngine;
using Xunit;
using static Futurama.Tests.Game;

namespace Futurama.Tests
{
    /// <summary>
    /// The Twitcher feed: twitches unlocked by won levels (configs/twitcher.json and
    /// settings_twitcher.json: the Twitcher opens at level 12, with twitch 1), whose banner
    /// opens the feed's screens, the daily twitch on resume, and the feed's own store.
    /// </summary>
    public class TwitcherTests
    {
        [Fact]
        public void WinningTheLevelThatUnlocksTheTwitcherShowsItsTwitchWhoseBannerOpensTheFeedItsContactsAndAProfile()
        {
            // A new data folder keeps any earlier test's saved feed from loading.
            var host = Game.StartFull(Game.NewDataFolder());
            TwitchBase shown = null;
            host.app.GetInstance<ShowTwitcherNotificationSignal>().AddListener(twitch => shown = twitch);

            Game.Reach(host, 12);
            // The banner shows for a while from the won screen.
            Play.StartLevel(host, 12);
            Play.WinWithOneMove(host);
            Mechanic.Screen(host, "/Won");
            Assert.True(host.app.GetInstance<ITwitcherUserFeed>().Contains(1));
            Assert.Equal(1, shown.id);

            // Tapping the banner opens the feed's home. As the asserted stacks show, a profile
            // stacks over contacts, while home replaces both.
            host.Run("press OnTapped");
            Assert.Equal("TwitcherHome", Stack(host));
            host.Run("press OnContacts");
            Assert.Equal("TwitcherContacts", Stack(host));
            host.Run("press OnCharacterClicked 1");
            Assert.Equal("TwitcherContacts/TwitcherProfile", Stack(host));
            // The character at index 1 is the one selected.
            Assert.Equal("fry", host.app.GetInstance<IUIState>().twitcher.selectedCharacter);
            host.Run("press OnHome");
            Assert.Equal("TwitcherHome", Stack(host));
            host.Run("press OnClose");

            // Closing the feed lands on the world map and its HUD layers, not back on the won
            // screen.
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", Stack(host));
        }

        [Fact]
        public void BelowTheUnlockLevelNoTwitchIsAddedOrShown()
        {
            var host = Game.Start();
            TwitchBase shown = null;
            host.app.GetInstance<ShowTwitcherNotificationSignal>().AddListener(twitch => shown = twitch);

            // The user of a fresh plain start has no winning score recorded, so the unlock finds
            // nothing to add.
            host.app.GetInstance<UnlockTwitchesSignal>().Dispatch();

            Assert.Empty(host.app.GetInstance<ITwitcherUserFeed>().items);
            Assert.Null(shown);
        }

        [Fact]
        public void TheFeedSurvivesASaveAndALoad()
        {
            var host = Game.Start();
            host.app.GetInstance<IUser>().SetScore(1, 5, 1000);
            host.app.GetInstance<UnlockTwitchesSignal>().Dispatch();

            // The second host reads Application.persistentDataPath, so the first host's feed must
            // already be written there; no save call is made.
            var next = Game.StartFull(Application.persistentDataPath);

            Assert.True(next.app.GetInstance<ITwitcherUserFeed>().Contains(1));
        }

        [Fact]
        public void ResumingADayAfterTheLastDailyTwitchSchedulesTheNextInThisSession()
        {
            var host = StartFullPastLevelTwelve();
            var feed = host.app.GetInstance<ITwitcherUserFeed>();
            var twitcher = host.app.GetInstance<ISettings>().twitcher;
            // The last daily twitch is one hour older than the threshold, so the next one is due.
            feed.lastDailyTwitchTime = DateTime.Now.AddHours(-twitcher.newDailyTwitchAfterHours - 1);

            host.Run("background");
            // The lower bound is taken before resume and the upper after, so any delay between the
            // min and max seconds fits.
            DateTime resumed = DateTime.Now;
            host.Run("resume");

            Assert.InRange(feed.nextDailyTwitchTime, resumed.AddSeconds(twitcher.delayInSessionMinSeconds), DateTime.Now.AddSeconds(twitcher.delayInSessionMaxSeconds));
        }

        [Fact]
        public void ResumingAfterTheDailyNotificationAddsItsTwitchAndReplyAndSchedulesNoOtherThatDay()
        {
            var host = StartFullPastLevelTwelve();
            var feed = host.app.GetInstance<ITwitcherUserFeed>();
            // Two days back makes the daily twitch due.
            feed.lastDailyTwitchTime = DateTime.Now.AddDays(-2);
            host.Run("background");

            // The daily twitch's notification came while the app was away.
            feed.dailyTwitchOSNotificationTimes.Add(DateTime.Now.AddMinutes(-5));
            // Resume consumes the notification: it adds twitch 101 and its reply 102 and clears
            // the list, and a next time of DateTime.MaxValue means nothing more is scheduled that
            // day.
            host.Run("resume");

            Assert.True(feed.Contains(101));
            Assert.True(feed.Contains(102));
            Assert.Equal(102, feed.lastDailyTwitchId);
            Assert.Empty(feed.dailyTwitchOSNotificationTimes);
            Assert.Equal(DateTime.MaxValue, feed.nextDailyTwitchTime);
        }

        [Fact]
        public void ADailyTwitchNotificationFallingInTheQuietHoursIsMovedPastThem()
        {
            var host = StartFullPastLevelTwelve();
            var feed = host.app.GetInstance<ITwitcherUserFeed>();
            var settings = host.app.GetInstance<ISettings>();
            // The first daily twitch is due in this session (the stand-in server may hold an
            // earlier test's feed).
            feed.lastDailyTwitchId = 0;
            feed.nextDailyTwitchTime = DateTime.Now.AddMinutes(5);
            // The notification's delay lands half an hour into the quiet window.
            DateTime now = DateTime.Now;
            // Window length wraps past midnight: from 22 to 7 gives (7 - 22 + 24) % 24 = 9 hours.
            float quietHours = (settings.noNotificationToHour - settings.noNotificationFromHour + 24) % 24;
            // Hours until the window opens plus half an hour: at 20:00 with the window from 22,
            // (22 - 20 + 24) % 24 + 0.5 = 2.5, which lands at 22:30.
            float delay = (settings.noNotificationFromHour - (float)now.TimeOfDay.TotalHours + 24) % 24 + 0.5f;
            settings.twitcher.delayOSNotificationMinHours = delay;
            settings.twitcher.delayOSNotificationMaxHours = delay;

            // Going to the background is what schedules the OS notification for the due daily
            // twitch.
            host.app.GetInstance<GoToBackgroundSignal>().Dispatch();

            // The notification is pushed back by the full window length: 20:00 + 2.5 + 9 hours
            // gives 07:30, half an hour past the end of the window, with one minute of tolerance.
            DateTime expected = now.AddHours(delay + quietHours);
            Assert.InRange(feed.dailyTwitchOSNotificationTimes.Single(), expected.AddMinutes(-1), expected.AddMinutes(1));
        }

        /// <summary>
        /// The app's own start, for a player who has won level 12 (where the Twitcher opens).
        /// </summary>
        private static Host StartFullPastLevelTwelve()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            host.app.GetInstance<IUser>().SetScore(1, 5, 1000);
            return host;
        }
    }
}
