/*
 * Turns passed OS notification times into daily twitches in the user feed, then decides when the
 * next in-session daily twitch may appear. Each passed time gets the next available daily twitch
 * stamped with that time. Any passed time also lets reply twitches follow, clears the stored times
 * and saves the feed.
 */
using System;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class ScheduleDailyTwitch : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ITwitcherUserFeed userFeed { get; set; }

		[Inject]
		public ITwitcherConfig config { get; set; }

		[Inject]
		public ITwitcherFeedDataService twitcherDataService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			DateTime now = Time.Now();

			bool hasChanged = false;
			foreach (DateTime osNotificationTime in userFeed.dailyTwitchOSNotificationTimes)
			{
				Log.InfoFormat("SCHEDULE DAILY TWITCH currentTime:{0} userFeed.dailyTwitchOSNotificationTime:{1}", now, osNotificationTime);
				if (now >= osNotificationTime)
				{
					var nextDailyTwitch = config.GetNextDailyTwitchIfAvailable(userFeed.lastDailyTwitchId, user.highestWorldLevel);
					if (nextDailyTwitch != null)
					{
						userFeed.AddDailyTwitch(nextDailyTwitch.id, osNotificationTime);
						Log.InfoFormat("ADDING TWITCH {0} TO FEED", nextDailyTwitch.id);
					}

					// Set even when no twitch was available, so the stored times are still cleared
					// and the feed saved.
					hasChanged = true;
				}
			}

			if (hasChanged)
			{
				DailyTwitch nextDailyTwitch;
				// Each pass re-queries the config with the feed's current last twitch id. The
				// chain stops at null or at the first non-reply twitch, which is not added here.
				while ((nextDailyTwitch = config.GetNextDailyTwitchIfAvailable(userFeed.lastDailyTwitchId, user.highestWorldLevel)) != null)
				{
					if (!nextDailyTwitch.reply)
					{
						break;
					}
					int minutesAfter = SeededRandom.NextInt(1, 3);
					userFeed.AddDailyTwitch(nextDailyTwitch.id, userFeed.lastDailyTwitchTime.AddMinutes(minutesAfter));
					Log.InfoFormat("ADDING REPLY TWITCH {0} TO FEED", nextDailyTwitch.id);
				}

				userFeed.dailyTwitchOSNotificationTimes.Clear();
				twitcherDataService.SaveAndSync();
			}

			int globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(user.highestWorldIndex, user.highestLevelIndex);
			// A time is set only when the configured hours have passed since the last daily
			// twitch, the unlock level is reached, and the global level lies outside the disabled
			// range, which includes its start and excludes its end. Otherwise DateTime.MaxValue
			// means no time is set.
			if (now > userFeed.lastDailyTwitchTime.AddHours(settings.twitcher.newDailyTwitchAfterHours)
				&& user.highestWorldLevel >= LevelDataProvider.CalculateWorldLevelPair(settings.twitcher.unlockLevel)
				&& (globalLevelIndex < settings.twitcher.disableDailyTwitchStartLevel
					|| globalLevelIndex >= settings.twitcher.disableDailyTwitchEndLevel))
			{
				userFeed.nextDailyTwitchTime = Time.Now().AddSeconds(SeededRandom.NextInt(settings.twitcher.delayInSessionMinSeconds, settings.twitcher.delayInSessionMaxSeconds));
			}
			else
			{
				userFeed.nextDailyTwitchTime = DateTime.MaxValue;
			}
		}
	}
}
