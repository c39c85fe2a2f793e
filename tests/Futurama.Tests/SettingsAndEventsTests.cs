using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Futurama.Service.Headless;
using Alsanor.Solvovio;
using Xunit;
using Time = Alsanor.ThreadSafe.Time;

namespace Futurama.Tests
{
    public class SettingsAndEventsTests
    {
        private const int EventRefillSeconds = 300;

        [Fact]
        public void TheSettingsScreenSwitchesTheSoundAndTheLanguageAndKeepsThemForTheNextStart()
        {
            string data = Game.NewDataFolder();
            var host = Game.StartFull(data);
            host.Run("press OnSwitchTab 0");

            host.Run("press SwitchtToggle 1");
            host.Run("press OnSelectLanguage");
            host.Run("press OnSelected 4");

            Assert.Contains("titleLabel \"Einstellungen\"", host.Describe());
            Assert.Contains("option \"Ton\" off", host.Describe());
            Assert.False(host.app.GetInstance<IUser>().hasSound);
            var next = Game.StartFull(data);
            next.Run("press OnSwitchTab 0");
            Assert.Contains("titleLabel \"Einstellungen\"", next.Describe());
            Assert.Contains("option \"Ton\" off", next.Describe());
        }

        [Fact]
        public void ALanguageWithoutTextsShowsTheEnglishTexts()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            host.Run("press OnSwitchTab 0");
            host.Run("press OnSelectLanguage");

            host.Run("press OnSelected 5");

            Assert.Equal("fr", host.app.GetInstance<ILocalizationService>().currentLanguage);
            Assert.Contains("titleLabel \"Settings\"", host.Describe());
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
        public void ADeepLinkOfACodeInTheSettingsGrantsItsRewardOnce()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;
            var awake = host.app.GetInstance<AwakeFromBackgroundSignal>();
            UnityEngine.Application.absoluteURL = "futurama://bucks50";
            try
            {
                awake.Dispatch();
                Assert.Equal(currency + 50, user.currency);

                awake.Dispatch();
                Assert.Equal(currency + 50, user.currency);
            }
            finally
            {
                UnityEngine.Application.absoluteURL = string.Empty;
            }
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
    }
}
