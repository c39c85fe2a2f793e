/*
 * Plain settable properties for one player's progress, picture sprite ID and local-player flag.
 */
namespace Alsanor.Futurama
{
	public class FriendProgressData
	{
		public string id { get; set; }
		public int highestWorldIndex { get; set; }
		public int highestLevelIndex { get; set; }
		public string pictureSpriteId { get; set; }
		public bool isLocalPlayer { get; set;}
	}
}
