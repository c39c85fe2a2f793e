/*
 * Holds a settable world-level pair, initialised to a freshly constructed WorldLevelPair.
 */
namespace Alsanor.Futurama
{
	public class FakeFriends : IFakeFriends
	{
		public FakeFriends()
		{
			worldLevelProgress = new WorldLevelPair();
		}

		public WorldLevelPair worldLevelProgress { get; set; }
	}
}
