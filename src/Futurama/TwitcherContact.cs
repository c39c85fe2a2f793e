/*
 * Plain data holder for a contact's id and two name strings.
 */
namespace Alsanor.Futurama {
	public class TwitcherContact {
		public string id;
		public string realName;
		public string twitcherName;
	}
}
