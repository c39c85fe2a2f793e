using System;

namespace Headless
{
    /// <summary>
    /// The start: plays Unity's part for the game's headless views. It starts the app, then reads
    /// the player's actions from standard input, one per line, and prints what the screen would
    /// show after each. "dotnet run -- full [DATA_FOLDER]" runs the app's own start (LoadingHandler and the
    /// "Main" scene's AppView) instead of the headless one.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.Out);
            if (args.Length > 0 && args[0] == "full")
            {
                if (args.Length > 1)
                {
                    UnityEngine.Application.persistentDataPath = args[1];
                }
                host.StartFull("../../configs");
            }
            else
            {
                host.Start();
            }
            Console.WriteLine(host.Describe());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    break;
                }
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    host.Run(line);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                Console.WriteLine(host.Describe());
            }
            return 0;
        }
    }
}
