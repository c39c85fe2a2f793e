using System;

namespace Headless
{
    /// <summary>
    /// The start: plays Unity's part. It runs the app's own start (LoadingHandler and the "Main"
    /// scene's AppView), saving into DATA_FOLDER when one is given, or with "headless" the first
    /// commit's screenless headless views, or with "narrative" the story viewer's
    /// standalone scene; then it reads the player's actions from standard
    /// input, one per line, and prints what the screen would show after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            if (args.Length > 0 && args[0] == "headless")
            {
                host.Start();
            }
            else if (args.Length > 0 && args[0] == "narrative")
            {
                host.StartNarrative();
            }
            else
            {
                if (args.Length > 0)
                {
                    UnityEngine.Application.persistentDataPath = args[0];
                }
                host.StartFull();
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
            // "quit" or the end of the input: the app quits, as Unity quits it.
            host.Run("quit");
            return 0;
        }
    }
}
