/*
 * Declares the user's twitch feed: its items, daily twitch times and id, notification times and an
 * ETag. It can be reloaded from JSON and exported back to it.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;


namespace Alsanor.Futurama
{
	public interface ITwitcherUserFeed : IUpdateable
	{
		List<TwitcherUserFeed.Item> items { get; set; }
		DateTime nextDailyTwitchTime { get; set; }
		DateTime lastDailyTwitchTime { get; set; }
		Int32 lastDailyTwitchId { get; set; }
		DateTime lastTwitchOpenTime { get; set; }
		/// <summary>
		/// This list has only a getter, so callers change its contents rather than replacing it.
		/// </summary>
		List<DateTime> dailyTwitchOSNotificationTimes { get; }
		string eTag { get; set; }

		void Reset();
		JSONNode Export();
		Boolean Contains( Int32 id );
		void Add( Int32 id, DateTime time );
		void AddDailyTwitch( Int32 id, DateTime time );
    }
}
