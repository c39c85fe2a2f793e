/*
 * Base class for twitch entries. Update fills the id, author, liked character ids and anonymous
 * like count from a JSON node, and subclasses call it before reading their own keys. isInitial is
 * false unless a subclass overrides it.
 */
using UnityEngine;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama {
	public abstract class TwitchBase {
		public const string SYSTEM_AUTHOR = "twitcher";

		private const string ID_KEY = "id";
		private const string AUTHOR_KEY = "author";
		private const string CHARACTER_LIKES_KEY = "likes";
		private const string ANONYMOUS_LIKE_COUNT_KEY = "likeCount";

		public int id;
		public string author;
		public string[] characterLikes;
		public int anonymousLikeCount;

		public virtual bool isInitial { get { return false; } }

		public virtual void Update(JSONNode data) {
			id = data.GetInt(ID_KEY);
			author = data.GetString(AUTHOR_KEY);

			JSONArray likesData = data.GetCollection(CHARACTER_LIKES_KEY);
			// The array is sized to the likes collection's count, so each element fills one slot
			// in order.
			characterLikes = new string[(likesData).Count];
			int idx = 0;
			foreach (var charId in likesData) {
				characterLikes[idx++] = charId.AsString();
			}

			anonymousLikeCount = data.GetInt(ANONYMOUS_LIKE_COUNT_KEY);
		}
	}
}
