using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The twitches the user has received, with the daily twitch bookkeeping. Times are saved as
	/// epoch seconds. nextDailyTwitchTime belongs to the session and is not saved.
	/// </summary>
	public class TwitcherUserFeed : ITwitcherUserFeed
	{
		private const string KEY_ITEMS = "items";
		private const string KEY_ID = "id";
		private const string KEY_TIME = "time";
		private const string KEY_LAST_DAILY_TWITCH_TIME = "lastDailyTwitchTime";
		private const string KEY_LAST_DAILY_TWITCH_ID = "lastDailyTwitchId";
		private const string KEY_LAST_TWITCH_OPEN_TIME = "lastTwitchOpenTime";
		private const string KEY_DAILY_TWITCH_OS_NOTIFICATION_TIMES = "dailyTwitchOSNotificationTimes";
		private const string KEY_ETAG = "etag";

		/// <summary>
		/// One received twitch: its id in the twitcher config and when it arrived.
		/// </summary>
		public class Item
		{
			public int id { get; set; }

			/// <summary>
			/// Epoch seconds.
			/// </summary>
			public int time { get; set; }

			public DateTime dateTime
			{
				get { return Time.FromEpochTime(time).ToLocalTime(); }
			}
		}

		public TwitcherUserFeed()
		{
			items = new List<Item>();
			dailyTwitchOSNotificationTimes = new List<DateTime>();
			Reset();
		}

		public List<Item> items { get; set; }
		public DateTime nextDailyTwitchTime { get; set; }
		public DateTime lastDailyTwitchTime { get; set; }
		public Int32 lastDailyTwitchId { get; set; }
		public DateTime lastTwitchOpenTime { get; set; }
		public List<DateTime> dailyTwitchOSNotificationTimes { get; private set; }
		public string eTag { get; set; }

		/// <summary>
		/// Empties the feed; no daily twitch is scheduled afterwards. The etag is kept.
		/// </summary>
		public void Reset()
		{
			items.Clear();
			nextDailyTwitchTime = DateTime.MaxValue;
			lastDailyTwitchTime = Time.FromEpochTime(0);
			lastDailyTwitchId = 0;
			lastTwitchOpenTime = Time.FromEpochTime(0);
			dailyTwitchOSNotificationTimes.Clear();
		}

		/// <summary>
		/// Replaces the feed with the saved one; null leaves it empty.
		/// </summary>
		public void Update(JSONNode data)
		{
			Reset();
			if (data == null) return;

			var itemNodes = data.GetCollection(KEY_ITEMS);
			if (itemNodes != null)
			{
				foreach (var node in itemNodes)
				{
					items.Add(new Item { id = node.GetInt(KEY_ID), time = node.GetInt(KEY_TIME) });
				}
			}

			lastDailyTwitchTime = Time.FromEpochTime(data.GetInt(KEY_LAST_DAILY_TWITCH_TIME));
			lastDailyTwitchId = data.GetInt(KEY_LAST_DAILY_TWITCH_ID);
			lastTwitchOpenTime = Time.FromEpochTime(data.GetInt(KEY_LAST_TWITCH_OPEN_TIME));

			var notificationNodes = data.GetCollection(KEY_DAILY_TWITCH_OS_NOTIFICATION_TIMES);
			if (notificationNodes != null)
			{
				foreach (var node in notificationNodes)
				{
					dailyTwitchOSNotificationTimes.Add(Time.FromEpochTime(node.AsInt()));
				}
			}

			eTag = data.GetString(KEY_ETAG, eTag);
		}

		public JSONNode Export()
		{
			JSONNode d = JSON.Factory.CreateObjectAsNode();

			var itemNodes = JSON.Factory.CreateArray();
			foreach (var item in items)
			{
				JSONNode itemNode = JSON.Factory.CreateObjectAsNode();
				itemNode.Add(KEY_ID, item.id);
				itemNode.Add(KEY_TIME, item.time);
				itemNodes.Add(itemNode);
			}
			d.Add(KEY_ITEMS, itemNodes);

			d.Add(KEY_LAST_DAILY_TWITCH_TIME, Time.EpochTime(lastDailyTwitchTime));
			d.Add(KEY_LAST_DAILY_TWITCH_ID, lastDailyTwitchId);
			d.Add(KEY_LAST_TWITCH_OPEN_TIME, Time.EpochTime(lastTwitchOpenTime));
			d.Add(KEY_DAILY_TWITCH_OS_NOTIFICATION_TIMES, dailyTwitchOSNotificationTimes.ConvertAll(time => Time.EpochTime(time)));
			d.Add(KEY_ETAG, eTag);

			return d;
		}

		public Boolean Contains( Int32 id )
		{
			return items.Exists(item => item.id == id);
		}

		public void Add( Int32 id, DateTime time )
		{
			items.Add(new Item { id = id, time = Time.EpochTime(time) });
		}

		/// <summary>
		/// Adds the twitch and makes it the last daily twitch.
		/// </summary>
		public void AddDailyTwitch( Int32 id, DateTime time )
		{
			Add(id, time);
			lastDailyTwitchId = id;
			lastDailyTwitchTime = time;
		}
	}
}
