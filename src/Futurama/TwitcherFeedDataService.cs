/*
 * Keeps the user's twitcher feed in a key-value store bucket, saved to a local JSON file and
 * synchronised with the network through the KeyValueStoreService base. InitFeedDataAndSync loads
 * the file into the injected feed and starts a sync with no etag. SaveAndSync exports the feed,
 * writes it and syncs with the feed's etag. When the base reports new data, UpdateComplete merges
 * it with the current feed before applying it. TwitcherFeedMergeHandler combines two feeds: items
 * are unioned by id with the earlier time kept, each timestamp takes the later value, the larger
 * last daily id wins, and only pending notification times are kept.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama {
	public class TwitcherFeedDataService : KeyValueStoreService, ITwitcherFeedDataService {
		/// <summary>
		/// Reported to the base as formatVersion, and written into merged data by HandleMerge.
		/// </summary>
		public const int FORMAT_VERSION = 2;

		public ITwitcherUserFeed feed { get; set; }
 
		/// <summary>
		/// MergeData uses this instance, while the mergeHandler property returns a fresh handler on
		/// each read.
		/// </summary>
		private TwitcherFeedMergeHandler _mergeHandler = new TwitcherFeedMergeHandler();
		
		protected override string bucketName { get { return "twitcherFeed"; } }
		protected override string fileName { get { return "twitcherFeed.json"; } }
		protected override IMergeHandler mergeHandler { get { return new TwitcherFeedMergeHandler(); } }
		protected override int formatVersion { get { return FORMAT_VERSION; } }

		protected override void Initialize() {
			base.Initialize();
			_migrations.Add(new TwitcherDataMigration2());
		}

		public void InitFeedDataAndSync() {
			JSONNode localData = LoadFromDisk();
			feed.Update(localData);
			SynchronizeWithNetwork(localData, null);
		}

		public void SaveAndSync() {
			JSONNode feedJSON = feed.Export();
			WriteToDisk(feedJSON);
			SynchronizeWithNetwork(feedJSON, feed.eTag);
		}

		protected override void UpdateComplete(JSONNode newData, string newETag, ServiceState newState) {
			bool writeToDisk = false;
			if (newState == ServiceState.NewDataAvailable) {
				Log.Info("TWITCHER FEED DATA SERVICE: REFRESH DATA");
				// The merge keeps every item id from both feeds, so a smaller count afterwards is
				// logged as a warning.
				int originalItemsCount = feed.items.Count;
				newData = MergeData(newData);
				feed.Update(newData);
				Log.AssertWarning(feed.items.Count >= originalItemsCount, "Twitcher feed is smaller after merge!");
				writeToDisk = true;
			}
			else if (newState == ServiceState.NewETagAvailable) {
				Log.Info("TWITCHER FEED DATA SERVICE: REFRESH ETAG");
				writeToDisk = true;
			}

			// Both refresh cases store the new etag on the feed and write the exported feed to
			// disk. They set state to Idle before the base handles completion.
			if (writeToDisk) {
				state = ServiceState.Idle;
				feed.eTag = newETag;
				WriteToDisk(feed.Export());
			}

			base.UpdateComplete(newData, newETag, newState);
		}

		private JSONNode MergeData(JSONNode newData) {
			// Wraps the incoming JSON in a feed so it can be merged with the current one. The
			// result is exported back to JSON for feed.Update.
			TwitcherUserFeed newFeed = new TwitcherUserFeed();
			newFeed.Update(newData);
			return _mergeHandler.MergeTwitcherFeeds(feed, newFeed).Export();
		}
	}

	/// <summary>
	/// ITwitcherUserFeed merge handler
	/// </summary>
	public class TwitcherFeedMergeHandler : IMergeHandler {
		public ISbsData HandleMerge(ISbsData myData, ISbsData serverData) {
			TwitcherUserFeed myFeed = new TwitcherUserFeed();
			TwitcherUserFeed serverFeed = new TwitcherUserFeed();

			// Missing, empty or literal "null" data (in any case) leaves that side as an empty
			// feed, so only the other side contributes items.
			if (myData != null && !string.IsNullOrEmpty(myData.Data) && myData.Data.ToLowerInvariant() != "null") {
				myFeed.Update(JSON.Deserialize(myData.Data));
			}
			if (serverData != null && !string.IsNullOrEmpty(serverData.Data) && serverData.Data.ToLowerInvariant() != "null") {
				serverFeed.Update(JSON.Deserialize(serverData.Data));
			}

			ITwitcherUserFeed mergedFeed = MergeTwitcherFeeds(myFeed, serverFeed);

			return new SbsRichData(JSON.Serialize(mergedFeed.Export()), TwitcherFeedDataService.FORMAT_VERSION);
		}

		public ITwitcherUserFeed MergeTwitcherFeeds(ITwitcherUserFeed localFeed, ITwitcherUserFeed serverFeed) {
			TwitcherUserFeed mergedFeed = new TwitcherUserFeed();

			// In the first pass, each local item is added, using the earlier time when the server
			// has the same id. The second pass adds only server items whose ids are not already in
			// mergedFeed.
			MergeFeedFromTo(localFeed, serverFeed, mergedFeed);
			MergeFeedFromTo(serverFeed, localFeed, mergedFeed);

			mergedFeed.items.Sort((i1, i2) => i1.time.CompareTo(i2.time));

			// Each timestamp takes the later value and lastDailyTwitchId the larger one, so
			// progress recorded on either side is kept.
			mergedFeed.lastDailyTwitchTime = (localFeed.lastDailyTwitchTime > serverFeed.lastDailyTwitchTime) ? localFeed.lastDailyTwitchTime : serverFeed.lastDailyTwitchTime;
			mergedFeed.lastDailyTwitchId = Math.Max(localFeed.lastDailyTwitchId, serverFeed.lastDailyTwitchId);
			mergedFeed.lastTwitchOpenTime = (localFeed.lastTwitchOpenTime > serverFeed.lastTwitchOpenTime) ? localFeed.lastTwitchOpenTime : serverFeed.lastTwitchOpenTime;

			mergedFeed.dailyTwitchOSNotificationTimes.AddRange(MergeOSNotificationTimes(mergedFeed.lastDailyTwitchId, localFeed, serverFeed));

			return mergedFeed;
		}

		/// <summary>
		/// Merges the local notification times with the server times, but only takes upcoming notification times.
		/// Times with the same id will be merged to the earlier one.
		/// </summary>
		/// <returns>The merged OS notification times.</returns>
		/// <param name="lastDailyTwitchId">Last daily twitch identifier.</param>
		/// <param name="localFeed">Local feed.</param>
		/// <param name="serverFeed">Server feed.</param>
		private List<System.DateTime> MergeOSNotificationTimes(int lastDailyTwitchId, ITwitcherUserFeed localFeed, ITwitcherUserFeed serverFeed) {
			Dictionary<int, System.DateTime> idToTimeMap = new Dictionary<int, System.DateTime>();

			for (int i = 0; i < localFeed.dailyTwitchOSNotificationTimes.Count; i++) {
				System.DateTime notificationTime = localFeed.dailyTwitchOSNotificationTimes[i];
				// Notification times are stored by position after the feed's own
				// lastDailyTwitchId. With lastDailyTwitchId 4, index 0 belongs to id 5 and index 1
				// to id 6.
				int id = localFeed.lastDailyTwitchId + i + 1;

				//only add if not already shown (add to dictionary)
				if (id > lastDailyTwitchId) {
					idToTimeMap[id] = notificationTime;
				}
			}

			for (int i = 0; i < serverFeed.dailyTwitchOSNotificationTimes.Count; i++) {
				System.DateTime notificationTime = serverFeed.dailyTwitchOSNotificationTimes[i];
				int id = serverFeed.lastDailyTwitchId + i + 1;

				//only add if not already shown, check if same id, take earlier one (add to dictionary)
				if (id > lastDailyTwitchId) {
					System.DateTime dictNotificationTime;
					// When both feeds hold a time for an id, the earlier one wins. For example, a
					// local time of 10:00 and a server time of 09:00 for the same id keep 09:00.
					if (!idToTimeMap.TryGetValue(id, out dictNotificationTime) || notificationTime < dictNotificationTime) {
						idToTimeMap[id] = notificationTime;
					}
				}
			}

			// The ids are dropped, and the times are sorted ascending before being added to the
			// merged feed.
			List<System.DateTime> mergedTimes = new List<System.DateTime>(idToTimeMap.Values);
			mergedTimes.Sort();

			return mergedTimes;
		}

		private static void MergeFeedFromTo(ITwitcherUserFeed fromFeed, ITwitcherUserFeed toFeed, TwitcherUserFeed mergedFeed) {
			foreach (TwitcherUserFeed.Item fromItem in fromFeed.items) {
				// Skips ids already added; in the second pass these are the ids shared with the
				// first feed, whose earlier time is already stored.
				if (mergedFeed.Contains(fromItem.id)) {
					continue;
				}

				TwitcherUserFeed.Item toItem = toFeed.items.Find(i => i.id == fromItem.id);

				if (toItem == null) {
					mergedFeed.items.Add(fromItem);
				}
				else {
					mergedFeed.items.Add(new TwitcherUserFeed.Item { id = fromItem.id, time = Math.Min(fromItem.time, toItem.time) });
				}

			}
		}
	}
}
