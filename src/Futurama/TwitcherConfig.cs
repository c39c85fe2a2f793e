/*
 * Holds the twitch configuration parsed from JSON: progress and daily twitches each in their own
 * ordered list, and all of them in one dictionary keyed by id. Update clears the dictionary, and
 * each parser clears its list before refilling it, so a second update replaces the data instead of
 * appending. Both lookups walk the daily list in JSON order and find the entry after the last one
 * seen. They offer it only if the user's highest world/level has reached its unlock level.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama {
	public class TwitcherConfig : IUpdateable, ITwitcherConfig {
		public const string PROGRESS_TWITCHES_KEY = "progressTwitches";
		public const string DAILY_TWITCHES_KEY = "dailyTwitches";

		public TwitcherConfig() {
			twitches = new Dictionary<int, TwitchBase>();
			progressTwitches = new List<ProgressTwitch>();
			dailyTwitches = new List<DailyTwitch>();
		}

		public Dictionary<int, TwitchBase> twitches { get; private set; }
		public List<ProgressTwitch> progressTwitches { get; private set; }
		public List<DailyTwitch> dailyTwitches { get; private set; }

		public void Update(JSONNode data) {
			twitches.Clear();

			ParseProgressTwitches(data.GetCollection(PROGRESS_TWITCHES_KEY));
			ParseDailyTwitches(data.GetCollection(DAILY_TWITCHES_KEY));
		}

		private void ParseProgressTwitches(JSONArray jSONArray) {
			progressTwitches.Clear();
			foreach (var item in jSONArray) {
				var twitch = new ProgressTwitch();
				twitch.Update(item);
				// A later entry with the same id, including a daily one parsed afterwards,
				// overwrites the earlier one in this dictionary but stays in its own list.
				twitches[twitch.id] = twitch;
				progressTwitches.Add(twitch);
			}
		}

		private void ParseDailyTwitches(JSONArray jSONArray) {
			dailyTwitches.Clear();
			foreach (var item in jSONArray) {
				var twitch = new DailyTwitch();
				twitch.Update(item);
				twitches[twitch.id] = twitch;
				dailyTwitches.Add(twitch);
			}
		}

		public DailyTwitch GetNextDailyTwitchIfAvailable(int lastDailyTwitchId, WorldLevelPair userHighestWorldLevel) {
			DailyTwitch nextDailyTwitch = null;

			// If lastDailyTwitchId is not found, the index stays -1, so the first daily twitch
			// becomes the candidate.
			int currentDailyTwitchIndex = -1;
			for (int i = 0; i < dailyTwitches.Count; i++) {
				DailyTwitch twitch = dailyTwitches[i];
				if (twitch.id == lastDailyTwitchId) {
					currentDailyTwitchIndex = i;
					break;
				}
			}

			int nextDailyTwitchIndex = currentDailyTwitchIndex + 1;
			if (nextDailyTwitchIndex < dailyTwitches.Count && dailyTwitches[nextDailyTwitchIndex].unlockLevel <= userHighestWorldLevel) {
				nextDailyTwitch = dailyTwitches[nextDailyTwitchIndex];
			}

			return nextDailyTwitch;
		}

		public List<DailyTwitch> GetNextDailyTwitchChainIfAvailable(int lastDailyTwitchId, WorldLevelPair userHighestWorldLevel) {
			var nextDailyTwitchChain = new List<DailyTwitch>();

			int currentDailyTwitchIndex = -1;
			for (int i = 0; i < dailyTwitches.Count; i++) {
				DailyTwitch twitch = dailyTwitches[i];
				if (twitch.id == lastDailyTwitchId) {
					currentDailyTwitchIndex = i;
					break;
				}
			}

			int nextDailyTwitchIndex = currentDailyTwitchIndex + 1;
			if (nextDailyTwitchIndex < dailyTwitches.Count && dailyTwitches[nextDailyTwitchIndex].unlockLevel <= userHighestWorldLevel) {
				// The first unlocked entry is always added; following entries join only while they
				// are unlocked and marked reply. For example, starting at index 0 with reply flags
				// [false, true, false], indices 0 and 1 are returned.
				do {
					nextDailyTwitchChain.Add(dailyTwitches[nextDailyTwitchIndex]);
					nextDailyTwitchIndex++;
				} while (nextDailyTwitchIndex < dailyTwitches.Count && dailyTwitches[nextDailyTwitchIndex].unlockLevel <= userHighestWorldLevel && dailyTwitches[nextDailyTwitchIndex].reply == true);
			}

			return nextDailyTwitchChain;
		}
	}
}
