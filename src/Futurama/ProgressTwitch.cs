/*
 * Parses a progress twitch, whose only extra field is an unlock level converted to a world/level
 * pair; it counts as initial when that pair's world is -1.
 */
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama {
	public class ProgressTwitch : TwitchBase {
		private const string UNLOCK_LEVEL_KEY = "unlockLevel";

		public WorldLevelPair unlockLevel;

		public override bool isInitial { get { return unlockLevel.world == -1; } }

		public override void Update(JSONNode data) {
			base.Update(data);
			int lvlValue = data.GetInt(UNLOCK_LEVEL_KEY);
			unlockLevel = LevelDataProvider.CalculateWorldLevelPair(lvlValue);
		}
	}
}
