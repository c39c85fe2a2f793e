/*
 * Drives the game headlessly with scripted host commands ("press", "start level", "open" and bare
 * numbers) and checks the UI flow's screen stack, the described UI text and injected services for
 * settings, modals, events, end-of-content countdowns, ship selection, notifications, tracking and
 * deep links. Several tests start a second host on the same data folder to prove that state
 * survives a restart. Served copies the bundled configs, lets a callback edit them and swaps the
 * config service's static server folder to that copy until its action ends. NotificationRecord and
 * TrackingRecord are bound cross-context in place of the real services, so the tests can read back
 * what the game scheduled or tracked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Futurama.Service.Headless;
using Alsanor.Services.ConfigService;
using Alsanor.Solvovio;
using Xunit;
using Time = Alsanor.ThreadSafe.Time;

namespace Futurama.Tests
{
    public class SettingsAndEventsTests
    {
        /// <summary>
        /// Refill length expected while the shorter-refill event runs; the lost-round test accepts
        /// values up to 5 seconds below it, allowing for time passing between scheduling and the
        /// check.
        /// </summary>
        private const int EventRefillSeconds = 300;

        [Fact]
        public void TheSettingsScreenSwitchesTheSoundAndTheLanguageAndKeepsThemForTheNextStart()
        {
            // The same folder is passed to the second start below, so the second host sees only
            // what the first one saved there.
            string data = Game.NewDataFolder();
            var host = Game.StartFull(data);
            host.Run("press OnSwitchTab 0");

            // After this toggle the "Ton" option must read off and the user model's hasSound must
            // be false.
            host.Run("press SwitchtToggle 1");
            host.Run("press OnSelectLanguage");
            // Picking list entry 4 switches the UI texts, which the title assertion then checks.
            host.Run("press OnSelected 4");

            Assert.Contains("titleLabel \"Einstellungen\"", host.Describe());
            Assert.Contains("option \"Ton\" off", host.Describe());
            // Checks the user model as well, not just the label on screen.
            Assert.False(host.app.GetInstance<IUser>().hasSound);
            // A fresh host on the same data folder, so the translated title and the sound setting
            // can only come from what was saved.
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

            // Entry 5 sets the language code to "fr", yet the title stays English, which shows the
            // fallback texts are used.
            host.Run("press OnSelected 5");

            Assert.Equal("fr", host.app.GetInstance<ILocalizationService>().currentLanguage);
            Assert.Contains("titleLabel \"Settings\"", host.Describe());
        }

        [Fact]
        public void TheLikeUsQuestionAfterAWonRoundLeadsToTheRatingWhichIsSaved()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var settings = host.app.GetInstance<ISettings>();
            // Both thresholds are lowered to 1 so a fresh profile gets the question right after
            // winning level 1.
            settings.showRateUsAfterLevel = 1;
            settings.minimumRoundsToShowRateUs = 1;
            var uiFlow = host.app.GetInstance<IUIFlow>();
            Play.WinLevel(host, 1);
            host.Run("press OnNext");
            // Exact equality means LikeUs is the only screen on the stack.
            Assert.Equal("LikeUs", uiFlow.screenStack);

            host.Run("press OnYes");
            host.Run("press OnRateUs");

            var user = host.app.GetInstance<IUser>();
            // Rating stores the app's version string on the user as the rated version.
            Assert.Equal("1.8.2", user.ratedVersion);
            // The map flies the ship on and starts level 2 on its own.
            Assert.Equal("Game/Start", uiFlow.screenStack);
        }

        [Fact]
        public void TheBottomBarsEventButtonShowsTheRunningEventOnlyOnceThePlayerHasReachedItsLevel()
        {
            string data = Game.NewDataFolder();
            // Leaves a pending UnlockLevel command with argument 2 in the data folder before the
            // host starts, so it is there at boot.
            ServerCommand(data, "UnlockLevel", 2);
            var host = Game.StartFull(data);
            host.Run("press OnEventInfo");
            // On the first press no titled screen opens; the event screen only appears after the
            // tab switch and item selection below.
            Assert.DoesNotContain("titleLabel", host.Describe());
            host.Run("press OnClose");

            host.Run("press OnSwitchTab 1");
            host.Run("press OnItemSelected");
            host.Run("press OnEventInfo");

            Assert.EndsWith("/EventInfo", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Contains("titleLabel \"Quick lives\"", host.Describe());
            Assert.Contains("daysLabel \"days\"", host.Describe());
        }

        [Fact]
        public void ALevelNotYetReleasedOpensTheEndOfContentCountdownWithNoRetryBeforeTheRelease()
        {
            // Adds a release-date entry for level_2 with a release far in the future, so that
            // level counts as not yet released.
            Served(served => File.WriteAllText(Path.Combine(served, "settings_release_dates.json"), "{ \"level_2\": { \"level\": { \"w\": 0, \"l\": 1 }, \"releaseDate\": \"2099/01/01\" } }"), () =>
            {
                var host = Game.StartFull(Game.NewDataFolder());
                var uiFlow = host.app.GetInstance<IUIFlow>();
                Game.Reach(host, 2);

                host.Run("start level 2");
                // The bare number command lets the host run on so the end-of-content screen can
                // appear.
                host.Run("30");

                Assert.Equal("EndOfContent", uiFlow.screenStack);
                Assert.Contains("countdownCaption \"New levels arrive in\"", host.Describe());
                // The countdown screen offers no retry, and Run throws ArgumentException for a
                // press the current screen lacks.
                Assert.Throws<ArgumentException>(() => host.Run("press OnRetry"));
                host.Run("press OnClose");
                Assert.StartsWith("WorldMap", uiFlow.screenStack);
            });
        }

        [Fact]
        public void WinningTheLastLevelShowsTheCountdownToTheNextWorldsReleaseWhoseCloseGivesTheMapBack()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // Level 25 ends world 1; world 2's first level is released in the future.
            Game.Reach(host, 25);
            Play.WinLevel(host, 25);

            // After the last level, Next leads to the countdown instead of another level.
            host.Run("press OnNext");

            var uiFlow = host.app.GetInstance<IUIFlow>();
            Assert.Equal("EndOfContent", uiFlow.screenStack);
            Assert.Contains("countdownCaption \"New levels arrive in\"", host.Describe());
            host.Run("press OnClose");
            // The add-lives press working after the close shows the map is usable again; the stack
            // shows AddLives above the map's HUD layers.
            host.Run("press OnAddLives");
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar/AddLives", uiFlow.screenStack);
        }

        [Fact]
        public void ALevelStartModalTalksAStepAPressOnceThenTheRoundStarts()
        {
            string data = Game.NewDataFolder();
            var host = Game.StartFull(data);
            Game.Reach(host, 2);
            host.Run("start level 2");
            // The bundled config holds a start modal for level 2, so OnStart opens its steps
            // instead of starting the round.
            host.Run("press OnStart");
            Assert.Contains("speechbubbleText \"That went well!\"", host.Describe());
            Assert.DoesNotContain("On to the next one.", host.Describe());
            // Each pointer click advances one step; the click after the last step ends the modal.
            host.Run("press OnPointerClick");
            Assert.Contains("speechbubbleText \"On to the next one.\"", host.Describe());
            host.Run("press OnPointerClick");
            Assert.StartsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
            // Once the modal ends, the round is running and no Start screen is left on the stack.
            Assert.DoesNotContain("Start", host.app.GetInstance<IUIFlow>().screenStack);

            // The second host on the same data skips the modal, so having seen it was saved.
            var next = Game.StartFull(data);
            next.Run("start level 2");
            next.Run("press OnStart");
            Assert.DoesNotContain("Start", next.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void ALevelWonModalTalksBeforeTheWonScreen()
        {
            Served(served =>
            {
                string worlds = Path.Combine(served, "worlds.json");
                // Turns the bundled start modal on level 2 into a won modal on level 1; Replace
                // depends on the exact text in worlds.json and changes nothing if it differs.
                File.WriteAllText(worlds, File.ReadAllText(worlds).Replace("\"l\": 2, \"t\": \"LevelStart\"", "\"l\": 1, \"t\": \"LevelWon\""));
            }, () =>
            {
                var host = Game.StartFull(Game.NewDataFolder());
                var uiFlow = host.app.GetInstance<IUIFlow>();
                host.Run("start level 1");
                Play.WinWithOneMove(host);
                // Polls at most 100 times so a modal that never appears ends the loop and fails
                // the assertion instead of hanging.
                for (int i = 0; i < 100 && !uiFlow.screenStack.EndsWith("/Modal"); i++)
                {
                    host.Run("30");
                }
                // The first step shows once the dialog's background has faded in.
                host.Run("30");
                Assert.Contains("speechbubbleText \"That went well!\"", host.Describe());

                // Skipping the modal leaves the won screen on top of the game.
                host.Run("press OnSkip");

                Assert.Equal("Game/Won", uiFlow.screenStack);
            });
        }

        [Fact]
        public void ALevelWithAStartAndAWonModalShowsBoth()
        {
            Served(served =>
            {
                string worlds = Path.Combine(served, "worlds.json");
                // Inserts a LevelWon modal for level 2 at the head of the modals array and keeps
                // the existing start modal; the match needs a "\n" line break after the bracket.
                File.WriteAllText(worlds, File.ReadAllText(worlds).Replace("\"modals\": [\n", "\"modals\": [\n    { \"id\": 1, \"l\": 2, \"t\": \"LevelWon\", \"s\": [ { \"c\": \"fry\", \"e\": \"happy\" } ] },\n"));
            }, () =>
            {
                var host = Game.StartFull(Game.NewDataFolder());
                var uiFlow = host.app.GetInstance<IUIFlow>();
                Game.Reach(host, 2);
                host.Run("start level 2");
                host.Run("press OnStart");
                Assert.EndsWith("/Modal", uiFlow.screenStack);
                host.Run("press OnSkip");

                Play.WinWithOneMove(host);
                // Stops at the modal or at the plain won screen, so when the modal is absent the
                // loop exits early and the assertion below reports it.
                for (int i = 0; i < 100 && !uiFlow.screenStack.EndsWith("/Modal") && uiFlow.screenStack != "Game/Won"; i++)
                {
                    host.Run("30");
                }

                Assert.EndsWith("/Modal", uiFlow.screenStack);
            });
        }

        [Fact]
        public void TheStoryViewerListsWorld0sModalShowsItsStepsAndFinishingGoesBackToTheList()
        {
            var host = Game.StartNarrative();
            host.Run("click 0");
            Assert.Contains("modalButtonGrid: modal 01", host.Describe());

            host.Run("click modal 01");
            Assert.Contains("speechbubbleText \"That went well!\"", host.Describe());
            // After this press the viewer is back on its list, now also showing the comic grid.
            host.Run("press OnPointerClick 2");

            Assert.StartsWith("screen: Viewer", host.Describe());
            Assert.Contains("comicButtonGrid: comic 01 | comic 02", host.Describe());
        }

        [Fact]
        public void TheShipSelectorEquipsAShipTheFacebookLoginUnlocked()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            // The ship selector shows once level 5 is won.
            Game.Reach(host, 6);
            host.Run("press OnSwitchTab 1");
            // Logging in unlocks the ship that is equipped below.
            host.Run("press OnLogin");
            host.Run("press OnClose");

            host.Run("press OnShipSelector");
            // Next moves the selector to the following ship.
            host.Run("press OnNext");
            Assert.Contains("shipNameLabel \"Hot Rod\"", host.Describe());
            host.Run("press OnSelect");

            Assert.Equal(ShipId.HotRod, user.shipData.currentShipSkin);
            Assert.StartsWith("WorldMap", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void ALockedShipLeadsToTheCollectionThatUnlocksIt()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            // The ship selector shows once level 5 is won.
            Game.Reach(host, 6);
            host.Run("press OnShipSelector");
            host.Run("press OnNext");
            Assert.Contains("buttonLabel \"Cards\"", host.Describe());

            // Selecting a locked ship opens the collections instead, and the equipped skin stays
            // the default.
            host.Run("press OnSelect");

            Assert.EndsWith("Collections", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(ShipId.Default, host.app.GetInstance<IUser>().shipData.currentShipSkin);
        }

        [Fact]
        public void TheRunningShorterRefillEventShortensTheRefillAfterALostRound()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            // Scores on two levels lift the player's progress to the level where the running event
            // applies.
            user.SetScore(0, 0, 100);
            user.SetScore(0, 1, 100);

            Play.LoseARound(host, 3);

            Assert.Equal(EventTypeId.ShorterLivesRefillDuration, host.app.GetInstance<IEvents>().currentEventType);
            // nextLifeAt is in epoch seconds, so this difference is the refill time left.
            Assert.InRange(user.nextLifeAt - Time.EpochTime(), EventRefillSeconds - 5, EventRefillSeconds);
        }

        [Fact]
        public void APlayerBelowTheEventsMinimumLevelKeepsTheSettingsRefill()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();

            Play.LoseARound(host, 1);

            Assert.Equal(EventTypeId.None, host.app.GetInstance<IEvents>().currentEventType);
            // Without the event the refill comes from settings, checked with the same 5 second
            // window.
            int refill = host.app.GetInstance<ISettings>().livesRefillTimeSeconds;
            Assert.InRange(user.nextLifeAt - Time.EpochTime(), refill - 5, refill);
        }

        [Fact]
        public void GoingToTheBackgroundAfterLosingALifeSchedulesTheFullLivesNotification()
        {
            var host = Game.Start();
            var user = host.app.GetInstance<IUser>();
            Play.LoseARound(host, 1);
            // Turns the remaining seconds into a local clock time, matched within 5 seconds below.
            DateTime fullAt = DateTime.Now.AddSeconds(user.nextLifeAt - Time.EpochTime());
            // Bound before the signal, so the scheduling on going to the background reaches the
            // recorder.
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
            // Other notifications are still scheduled, so the empty lives list isn't simply
            // because nothing was scheduled.
            Assert.NotEmpty(notifications.times);
        }

        [Fact]
        public void WinningARoundSendsTheTrackingCallForItsFunnelStep()
        {
            var host = Game.Start();
            var tracking = new TrackingRecord();
            // Bound before the round so the win's calls reach the recorder.
            host.app.Bind<ITrackingService>().ToValue(tracking).CrossContext();

            Play.WinLevel(host, 1);

            // Single throws unless exactly one funnel call has that name, so a missing or repeated
            // call fails the test.
            TrackingCall funnel = tracking.tracked.Single(call => call.id == TrackingCallId.Funnel && call.funnelName == "level_1_won");
            Assert.Equal(150, funnel.funnelId);
        }

        [Fact]
        public void ADeepLinkOfACodeInTheSettingsOpenedWithTheAppGrantsItsRewardOnce()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            int currency = user.currency;

            host.Run("open app://bucks50");
            Assert.Equal(currency + 50, user.currency);

            // Opening the same link again leaves the currency unchanged, so the reward is granted
            // once.
            host.Run("open app://bucks50");
            Assert.Equal(currency + 50, user.currency);
        }

        /// <summary>
        /// A command the back end left in the player's command bucket, as the phone keeps it.
        /// </summary>
        private static void ServerCommand(string data, string name, int argument)
        {
            // Created first because the data folder may not exist yet when the game has not
            // started on it.
            Directory.CreateDirectory(data);
            // The argument is written as a bare number inside the args array, and the name is
            // inserted without escaping.
            File.WriteAllText(Path.Combine(data, "Command.json"), "{\"version\": 1, \"data\": [{\"id\": \"command-1\", \"name\": \"" + name + "\", \"created_at\": 1, \"args\": [" + argument + "]}]}");
        }

        /// <summary>
        /// Runs the action while the config server serves the bundled configs as changed.
        /// </summary>
        internal static void Served(Action<string> change, Action action)
        {
            // Each call gets a new folder, so File.Copy without overwrite has no existing files to
            // clash with.
            string served = Game.NewDataFolder();
            Directory.CreateDirectory(served);
            // The configs path is relative to the test process's working directory.
            foreach (string file in Directory.GetFiles("../../configs", "*.json"))
            {
                File.Copy(file, Path.Combine(served, Path.GetFileName(file)));
            }
            change(served);
            // The server folder is static, so the previous value is saved to restore afterwards.
            string serverFolder = SbsConfigService.serverFolder;
            SbsConfigService.serverFolder = served;
            try
            {
                action();
            }
            finally
            {
                // Restored in finally so a failing assertion inside action doesn't leave the
                // edited configs in place for later tests.
                SbsConfigService.serverFolder = serverFolder;
            }
        }

        private static NotificationRecord RecordNotifications(Headless.Host host)
        {
            var notifications = new NotificationRecord();
            // Cross-context binding lets every context resolve the recorder as the notification
            // service.
            host.app.Bind<INotificationService>().ToValue(notifications).CrossContext();
            return notifications;
        }

        /// <summary>
        /// Lives refill within hours; the reminders come a day or more later.
        /// </summary>
        private static List<DateTime> LivesNotifications(NotificationRecord notifications)
        {
            // The 12-hour cutoff keeps the lives notifications and drops the later reminders.
            return notifications.times.Where(time => time < DateTime.Now.AddHours(12)).ToList();
        }

        /// <summary>
        /// The phone's notifications, as the time of each one scheduled.
        /// </summary>
        private class NotificationRecord : INotificationService
        {
            public readonly List<DateTime> times = new List<DateTime>();

            /// <summary>
            /// Title and body are ignored; only the scheduled time is kept.
            /// </summary>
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

            /// <summary>
            /// Explicit interface implementation, so calls made through ITrackingService are
            /// recorded while other members come from HeadlessTrackingService.
            /// </summary>
            void ITrackingService.Track(TrackingCall call)
            {
                tracked.Add(call);
            }
        }
    }
}
