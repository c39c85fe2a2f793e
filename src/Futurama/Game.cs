/*
 * Keeps three settable game-state flags, and Reset sets all of them back to false together.
 */
namespace Alsanor.Futurama
{
	public class Game : IGame
	{
		public Game()
		{
		}

		public bool loaded { get; set; }

		public bool starting { get; set; }

		public bool wonBannerFinished { get; set; }

		public void Reset()
		{
			loaded = false;
			starting = false;
			wonBannerFinished = false;
		}
	}
}
