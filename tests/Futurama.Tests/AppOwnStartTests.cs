/*
 * Starts the whole app through Game.StartFull on a new save folder and checks what the start
 * leaves behind. It covers the user's initial lives and currency and their save file, and a second
 * start that reads the first one's save. It also covers the safe-start path, config refresh and
 * syncing on resume, time validation, reporting a clean quit, and server command processing. Tests
 * that restart pass the same data folder to both starts, and they dispatch SaveUserSignal and step
 * frames before the second start reads that folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;
using Alsanor.Services.ConfigService;
using Alsanor.Solvovio;
using UnityEngine;
using Xunit;

namespace Futurama.Tests
{
    public class AppOwnStartTests
    {
        [Fact]
        public void TheFullStartCreatesTheUserWithTheSettingsLivesAndCurrencyAndSavesIt()
        {
            // A GUID-named folder under the temp path, so the start finds no save from an earlier
            // run.
            string data = Game.NewDataFolder();
            var host = Game.StartFull(data);

            var user = host.app.GetInstance<IUser>();
            Assert.Equal(host.app.GetInstance<ISettings>().maxLives, user.lives);
            Assert.Equal(host.app.GetInstance<IPricing>().initialAmountCurrency, user.currency);
            // The save nests the user's fields under a "data" node. The default of -1 makes a
            // missing currency field fail the comparison instead of passing as zero.
            JSONNode saved = JSON.Deserialize(File.ReadAllText(Path.Combine(data, "userData.json"))).GetNode("data");
            Assert.Equal(user.currency, saved.GetInt("currency", -1));
            // screenStack is one string of screen names, so Contains here checks for a substring.
            Assert.Contains("WorldMap", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void ALockedLevelsNodeStartsNothingAndTheFirstLevelsNodeStartsARoundWonThroughItsBanners()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var uiFlow = host.app.GetInstance<IUIFlow>();
            var events = new List<string>();
            // Collects every event name the managed views send, so the banners' continue events
            // can be checked after the round.
            host.app.GetInstance<ManagedViewEventSignal>().AddListener(events.Add);

            // On a fresh save level 2 is locked, so no game context is created and the map's
            // screens are left as they were.
            host.Run("start level 2");

            Assert.Null(host.game);
            Assert.Equal("WorldMap+AppHUD+BottomAppHUD+Sidebar", uiFlow.screenStack);

            Play.WinLevel(host, 1);

            // Each banner's mediator goes on by itself once the banner has been shown long enough.
            Assert.Contains("!Continue", events);
            // Contains on a list matches whole entries, so a bare "!Continue" and
            // "WonBanner!Continue" must each have been sent.
            Assert.Contains("WonBanner!Continue", events);
            // Level 1 is world 0, level index 0, the same pairing Game.Reach computes with
            // CalculateWorldLevelPair.
            Assert.True(host.app.GetInstance<IUser>().GetStars(0, 0) > 0);
        }

        [Fact]
        public void ASecondStartLoadsTheUserWithTheChangeMadeInBetween()
        {
            string data = Game.NewDataFolder();
            var first = Game.StartFull(data);
            var user = first.app.GetInstance<IUser>();
            int currency = user.currency;
            // The currency is lowered by 7 and saved, then frames are stepped, so the second start
            // on the same folder reads the changed value.
            user.currency = currency - 7;
            first.app.GetInstance<SaveUserSignal>().Dispatch(true);
            first.Frames(10);

            var second = Game.StartFull(data);

            Assert.Equal(currency - 7, second.app.GetInstance<IUser>().currency);
        }

        [Fact]
        public void AnOlderSaveWithoutTheLevelAttemptsHistoryLoadsWithItsProgress()
        {
            string data = Game.NewDataFolder();
            var first = Game.StartFull(data);
            first.app.GetInstance<IUser>().currency = 777;
            first.app.GetInstance<SaveUserSignal>().Dispatch(true);
            first.Frames(10);
            string saved = Path.Combine(data, "userData.json");
            // Removes the levelAttemptsHistory array together with its trailing comma. For
            // example, "levelAttemptsHistory":[1,2],"currency":777 becomes "currency":777. [^\]]*
            // stops at the first ']', so the array must hold no nested arrays. If the key is last
            // and has no comma after it, nothing matches and the file is left as it was.
            File.WriteAllText(saved, Regex.Replace(File.ReadAllText(saved), "\"levelAttemptsHistory\":\\[[^\\]]*\\],", ""));

            var second = Game.StartFull(data);

            Assert.Equal(777, second.app.GetInstance<IUser>().currency);
        }

        [Fact]
        public void AStartAfterAnUnfinishedOneReadsTheBundledConfigs()
        {
            string data = Game.NewDataFolder();
            Directory.CreateDirectory(data);
            // An empty safe_startup file placed in the data folder before the start is what this
            // test expects to turn on LoadingHandler.safeMode.
            File.WriteAllText(Path.Combine(data, "safe_startup"), string.Empty);

            var host = Game.StartFull(data);

            Assert.True(LoadingHandler.safeMode);
            // In safe mode the settings come from the bundled configs, whose maxLives is 5.
            Assert.Equal(5, host.app.GetInstance<ISettings>().maxLives);
            Assert.Contains("WorldMap", host.app.GetInstance<IUIFlow>().screenStack);
        }

        [Fact]
        public void AConfigChangedOnTheServerReachesItsModelOnResume()
        {
            SettingsAndEventsTests.Served(served => { }, () =>
            {
                var host = Game.StartFull(Game.NewDataFolder());
                string settings = Path.Combine(SbsConfigService.serverFolder, "settings.json");
                // The replace needs the exact text "maxLives": 5 with that spacing. If it is not
                // found, the file stays the same and the assertion on 7 fails.
                File.WriteAllText(settings, File.ReadAllText(settings).Replace("\"maxLives\": 5", "\"maxLives\": 7"));
                File.WriteAllText(Path.Combine(SbsConfigService.serverFolder, "settings_smart_refill.json"), "{ \"reshuffleEnabled\": false }");

                // The config is changed on the server folder only after the start, so the new
                // values can reach the models only through the resume signal and the frames after
                // it.
                host.app.GetInstance<AwakeFromBackgroundSignal>().Dispatch();
                host.Frames(30);

                Assert.Equal(7, host.app.GetInstance<ILives>().maxLives);
                Assert.False(host.app.GetInstance<ISettings>().smartRefill.reshuffleEnabled);
            });
        }

        [Fact]
        public void TheTimeIsValidatedOnceTheBackEndHasAnswered()
        {
            string data = Game.NewDataFolder();
            Game.StartFull(data);
            // The TimeService is taken from the object tagged "Services", not from the app's
            // injector.
            var time = GameObject.FindGameObjectWithTag("Services").GetComponent<TimeService>();

            Assert.True(time.isTimeValidated);
            // A two-minute window around the current UTC time allows for the time the start takes.
            Assert.InRange(time.currentMinTime, System.DateTime.UtcNow.AddMinutes(-1), System.DateTime.UtcNow.AddMinutes(1));
            Assert.True(File.Exists(Path.Combine(data, "timeServicePersistentData")));
        }

        [Fact]
        public void ResumingFromBackgroundSyncsTheUserAndTheConfig()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            bool userSynced = false, configSynced = false;
            // These listeners only set flags and never call the done callback.
            host.app.GetInstance<SyncUserSignal>().AddListener((timeout, done) => userSynced = true);
            host.app.GetInstance<SyncConfigSignal>().AddListener((timeout, done) => configSynced = true);

            host.Run("background");
            host.Run("resume");

            Assert.True(userSynced);
            Assert.True(configSynced);
        }

        [Fact]
        public void AQuitWritesTheSessionsEndSoTheNextStartReportsNoCrash()
        {
            string data = Game.NewDataFolder();
            // The first host quits before the second start on the same folder, which then reads
            // the session's end.
            Game.StartFull(data).Run("quit");

            var host = Game.StartFull(data);

            Assert.False(host.app.GetInstance<ILifeCycleService>().hasCrashedDuringLastSession);
        }
    
        [Fact]
        public void AServerCommandIsAppliedOnceAndMarkedProcessed()
        {
            string data = Game.NewDataFolder();
            Directory.CreateDirectory(data);
            // Written before the start, with a single command whose completed_at is 0. The
            // incomplete list is expected to hold exactly that one entry.
            File.WriteAllText(Path.Combine(data, "Command.json"),
                "{\"version\": 1, \"data\": [{\"id\": \"gift\", \"name\": \"AddCurrency\", \"args\": [25], \"created_at\": 1, \"completed_at\": 0}]}");
            var host = Game.StartFull(data);
            var user = host.app.GetInstance<IUser>();
            var commands = host.app.GetInstance<ICommandBucketService>();
            int currency = user.currency;
            Assert.Single(commands.GetIncompleteCommands());

            // The command is applied by its id, and the frames after it let the processing finish.
            host.app.GetInstance<ProcessSbsCommandSignal>().Dispatch("gift");
            host.Frames(10);

            // The AddCurrency argument of 25 is added once to the currency read before processing.
            Assert.Equal(currency + 25, user.currency);
            Assert.Empty(commands.GetIncompleteCommands());
            Assert.True(commands.GetCommandById("gift").success);
        }
    }
}
