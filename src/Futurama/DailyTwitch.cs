/*
 * Reads a daily twitch entry from JSON: the shared base fields, then a reply flag, and a numeric
 * unlock level converted to a world/level pair.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama {
	public class DailyTwitch : TwitchBase {
		private const string REPLAY_KEY = "reply";
		private const string UNLOCK_LEVEL_KEY = "unlockLevel";

		public bool reply;
		public WorldLevelPair unlockLevel;

		public override void Update(JSONNode data) {
			base.Update(data);
			reply = data.GetBoolean(REPLAY_KEY);
			int lvlValue = data.GetInt(UNLOCK_LEVEL_KEY);
			unlockLevel = LevelDataProvider.CalculateWorldLevelPair(lvlValue);
		}
	}
}
