using System.Collections.Generic;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The friend request the multi-friend selector sends next: its type (e.g. "ask_for_lives"),
	/// its parameters, the friends left out, and whether friends already playing are offered.
	/// Reset clears it for the next request.
	/// </summary>
	public class MFS : IMFS
	{
		public string type { get; set; }
		public Dictionary<string, object> parameters { get; set; }
		public List<FacebookUser> ignoreUsers { get; set; }
		public bool includeUsersPlayingGame { get; set; }

		public MFS()
		{
			Reset();
		}

		public void Reset()
		{
			type = string.Empty;
			parameters = new Dictionary<string, object>();
			ignoreUsers = new List<FacebookUser>();
			includeUsersPlayingGame = false;
		}
	}
}
