using System;
using System.IO;
using Headless;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Futurama.Tests
{
    /// <summary>
    /// Starts the game the way `cd example/Headless && dotnet run` does: from the start's folder,
    /// on the repository's configs, with a fresh engine loop, root context and save folder.
    /// </summary>
    public static class Game
    {
        public static Host Start()
        {
            Directory.SetCurrentDirectory(Path.Combine(RepositoryRoot(), "example", "Headless"));
            FrameLoop.Reset();
            Context.firstContext = null;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "futurama-tests-" + Guid.NewGuid().ToString("N"));
            var host = new Host(TextWriter.Null);
            host.Start();
            return host;
        }

        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Futurama.slnx")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
