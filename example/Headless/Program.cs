using System;
using UnityEngine;

namespace Headless
{
    /// <summary>
    /// The start: plays Unity's part for the game's headless views. It runs frames of the engine
    /// stand-in's loop, one line of input at a time.
    /// </summary>
    public static class Program
    {
        private const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "quit")
                {
                    break;
                }
                int frames;
                if (!int.TryParse(line, out frames))
                {
                    frames = 1;
                }
                for (int i = 0; i < frames; i++)
                {
                    FrameLoop.Step(FrameTime);
                }
                Console.WriteLine("frame " + FrameLoop.frameCount + ", time " + Time.time.ToString("0.00"));
            }
            return 0;
        }
    }
}
