using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Futurama.Service.Headless;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using Xunit;
using Time = Alsanor.ThreadSafe.Time;

namespace Futurama.Tests
{
    public class SettingsAndEventsTests
    {
        private const int EventRefillSeconds = 300;

        [Fact]
        public void PickingALanguageOnTheSettingsScreenReloadsTheTextsAndSavesTheChoice()
        {
            WithLocalization(() =>
            {
                string data = Game.NewDataFolder();
                var host = Game.StartFull(data);
                var screen = new SettingsScreen();
                host.app.GetInstance<MediateViewSignal>().Dispatch(screen);
                Assert.NotEqual("Einstellungen", screen.title);

                screen.Pick("de");

                Assert.Equal("Einstellungen", screen.title);
                Assert.Equal("de", host.app.GetInstance<ILocalizationService>().currentLanguage);
                var second = Game.StartFull(data);
                Assert.Equal("Einstellungen", second.app.GetInstance<ILocalizationService>().GetText("ui_settings_title"));
            });
        }

        [Fact]
        public void ALanguageWithoutTextsFallsBackToTheDefaultTexts()
        {
            WithLocalization(() =>
            {
                var host = Game.StartFull(Game.NewDataFolder());
                var screen = new SettingsScreen();
                host.app.GetInstance<MediateViewSignal>().Dispatch(screen);

                screen.Pick("fr");

                Assert.Equal("Settings", screen.title);
            });
        }

        [Fact]
        public void TheRunningShorterRefillEventShortensTheRefillAfterALostRound()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            user.SetScore(0, 0, 100);
            user.SetScore(0, 1, 100);

            Play.LoseARound(host, 3);

            Assert.Equal(EventTypeId.ShorterLivesRefillDuration, host.app.GetInstance<IEvents>().currentEventType);
            Assert.InRange(user.nextLifeAt - Time.EpochTime(), EventRefillSeconds - 5, EventRefillSeconds);
        }

        [Fact]
        public void APlayerBelowTheEventsMinimumLevelKeepsTheSettingsRefill()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();

            Play.LoseARound(host, 1);

            Assert.Equal(EventTypeId.None, host.app.GetInstance<IEvents>().currentEventType);
            int refill = host.app.GetInstance<ISettings>().livesRefillTimeSeconds;
            Assert.InRange(user.nextLifeAt - Time.EpochTime(), refill - 5, refill);
        }

        [Fact]
        public void GoingToTheBackgroundAfterLosingALifeSchedulesTheFullLivesNotification()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            Play.LoseARound(host, 1);
            DateTime fullAt = DateTime.Now.AddSeconds(user.nextLifeAt - Time.EpochTime());
            var notifications = RecordNotifications(host);

            host.app.GetInstance<GoToBackgroundSignal>().Dispatch();

            Assert.Contains(LivesNotifications(notifications), time => Math.Abs((time - fullAt).TotalSeconds) < 5);
        }

        [Fact]
        public void WithFullLivesNoLivesNotificationIsScheduled()
        {
            var host = Game.Start();
            var notifications = RecordNotifications(host);

            host.app.GetInstance<GoToBackgroundSignal>().Dispatch();

            Assert.Empty(LivesNotifications(notifications));
            Assert.NotEmpty(notifications.times);
        }

        [Fact]
        public void WinningARoundSendsTheTrackingCallForItsFunnelStep()
        {
            var host = Game.Start();
            var tracking = new TrackingRecord();
            host.app.Bind<ITrackingService>().ToValue(tracking).CrossContext();

            Play.WinLevel(host, 1);

            TrackingCall funnel = tracking.tracked.Single(call => call.id == TrackingCallId.Funnel && call.funnelName == "level_1_won");
            Assert.Equal(150, funnel.funnelId);
        }

        [Fact]
        public void ADeepLinkOfACodeInTheSettingsOpenedWithTheAppGrantsItsRewardOnce()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;

            host.Run("open futurama://bucks50");
            Assert.Equal(currency + 50, user.currency);

            host.Run("open futurama://bucks50");
            Assert.Equal(currency + 50, user.currency);
        }

        private static NotificationRecord RecordNotifications(Headless.Host host)
        {
            var notifications = new NotificationRecord();
            host.app.Bind<INotificationService>().ToValue(notifications).CrossContext();
            return notifications;
        }

        /// <summary>
        /// Lives refill within hours; the reminders come a day or more later.
        /// </summary>
        private static List<DateTime> LivesNotifications(NotificationRecord notifications)
        {
            return notifications.times.Where(time => time < DateTime.Now.AddHours(12)).ToList();
        }

        /// <summary>
        /// The phone's notifications, as the time of each one scheduled.
        /// </summary>
        private class NotificationRecord : INotificationService
        {
            public readonly List<DateTime> times = new List<DateTime>();

            public void AddNotification(string title, string body, DateTime time)
            {
                times.Add(time);
            }
        }

        /// <summary>
        /// The tracking service, keeping every call it receives.
        /// </summary>
        private class TrackingRecord : HeadlessTrackingService, ITrackingService
        {
            public readonly List<TrackingCall> tracked = new List<TrackingCall>();

            void ITrackingService.Track(TrackingCall call)
            {
                tracked.Add(call);
            }
        }

        /// <summary>
        /// Runs the action with English and German texts as the Localization resources.
        /// </summary>
        private static void WithLocalization(Action action)
        {
            string folder = Path.Combine(Path.GetTempPath(), "futurama-loc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Localization"));
            File.WriteAllText(Path.Combine(folder, "Localization", "en.json"), "{\"ui_settings_title\": \"Settings\"}");
            File.WriteAllText(Path.Combine(folder, "Localization", "de.json"), "{\"ui_settings_title\": \"Einstellungen\"}");
            string root = UnityEngine.Resources.root;
            UnityEngine.Resources.root = folder;
            try
            {
                action();
            }
            finally
            {
                UnityEngine.Resources.root = root;
            }
        }

        /// <summary>
        /// The settings screen's part that the player sees: the title and the language picker.
        /// </summary>
        private class SettingsScreen : ISettingsView
        {
            public event Action<IMediatableView> mediate = v => { };
            public event Action cleanUp = () => { };
            public event Action onHelp = () => { };
            public event Action<string> onLanguageSelected = l => { };
            public event Action onShowAchievements = () => { };

            public string title;

            public void Pick(string language)
            {
                onLanguageSelected(language);
            }

            public string viewId { get; set; }
            public string titleText { set { title = value; } }
            public string subTitleText { set { } }
            public string selectLanguageText { set { } }
            public List<string> supportedLanguages { set { } }
            public string currentLanguage { set { } }
            public string helpLabelText { set { } }
            public string achievementsText { set { } }

            public void Mediate(IMediatableView view) { mediate(view); }
            public void Remove() { cleanUp(); }
            public Type GetViewType() { return GetType(); }
            public void RefreshSoundOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshMusicOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshDownloadOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshLowPowerOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshFullLivesOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshRemindersOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshNewLevelsOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshTwitcherOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshEnableStoryOption(bool isOn, string optionText, string leftText, string rightText, Action<bool> handler) { }
            public void RefreshUserID(string user_id) { }
            public void RefreshAppVersion(string version) { }
        }
    }
}
