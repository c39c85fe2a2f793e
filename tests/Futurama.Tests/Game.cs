using System;
using System.IO;
using System.Runtime.CompilerServices;
using Headless;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Futurama.Tests
{
    /// <summary>
    /// Starts the game the way `cd example/Headless && dotnet run` does: from the start's folder,
    /// on the repository's configs, with a fresh engine loop, root context and save folder, and no
    /// link or time passed on the phone.
    /// </summary>
    public static class Game
    {
        public static Host Start()
        {
            var host = NewHost(NewDataFolder());
            host.Start();
            return host;
        }

        /// <summary>
        /// The app's own start (LoadingHandler and the main scene), saving into the given folder.
        /// </summary>
        public static Host StartFull(string dataFolder)
        {
            var host = NewHost(dataFolder);
            host.StartFull();
            return host;
        }

        /// <summary>
        /// The story viewer's standalone scene, as `dotnet run -- narrative` starts it.
        /// </summary>
        public static Host StartNarrative()
        {
            var host = NewHost(NewDataFolder());
            host.StartNarrative();
            return host;
        }

        /// <summary>
        /// Marks the levels before the level (the global number, counted from 1) won, as playing
        /// them would, so that the map lets the ship reach the level's node.
        /// </summary>
        public static void Reach(Host host, int level)
        {
            var user = host.app.GetInstance<Alsanor.Futurama.IUser>();
            for (int i = 1; i < level; i++)
            {
                var won = Alsanor.Solvovio.LevelDataProvider.CalculateWorldLevelPair(i);
                user.SetScore(won.world, won.level, 100);
                user.SetStars(won.world, won.level, 1);
            }
            host.app.GetInstance<Alsanor.Solvovio.UserDataUpdatedSignal>().Dispatch();
            host.Run("30");
        }

        public static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "futurama-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// The screens the flow shows, as the start prints them.
        /// </summary>
        public static string Stack(Host host)
        {
            return host.app.GetInstance<Alsanor.Futurama.IUIFlow>().screenStack;
        }

        private static Host NewHost(string dataFolder)
        {
            Directory.SetCurrentDirectory(Path.Combine(RepositoryRoot(), "example", "Headless"));
            FrameLoop.Reset();
            Context.firstContext = null;
            Alsanor.Futurama.LoadingHandler.safeMode = false;
            Application.persistentDataPath = dataFolder;
            Application.absoluteURL = string.Empty;
            Alsanor.ThreadSafe.Time.passed = TimeSpan.Zero;
            return new Host();
        }

        /// <summary>
        /// The repository holding this file, wherever the test binaries are built.
        /// </summary>
        private static string RepositoryRoot([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", ".."));
        }
    }
}
