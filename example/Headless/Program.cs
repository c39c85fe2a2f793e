using System;

namespace Headless
{
    /// <summary>
    /// The start: plays Unity's part for the game's headless views. It starts the app, then reads
    /// the player's actions from standard input, one per line, and prints what the screen would
    /// show after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.Out);
            host.Start();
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
