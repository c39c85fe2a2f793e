/*
 * Once the player passes the twitcher unlock level, adds newly earned twitches to the feed and
 * picks at most one to announce. The first twitch of an empty feed comes first, then a progress
 * twitch unlocked at the current level, then a due daily twitch. The feed is saved on every run
 * that passes the level check.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class UnlockTwitches : Command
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
		public ShowTwitcherNotificationSignal showTwitcherNotification { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			if(user.highestWorldLevel < LevelDataProvider.CalculateWorldLevelPair(settings.twitcher.unlockLevel))
			{
				return;
			}

			TwitchBase twitchNotification = null;

			ProgressTwitch firstProgressTwitch = CheckForTwitcherUnlock();
			if(firstProgressTwitch != null)
			{
				twitchNotification = firstProgressTwitch;
			}

			// Runs even when a notification is already chosen, because this step is what adds
			// progress twitches to the feed.
			List<ProgressTwitch> unlockedProgressTwitches = UnlockProgressTwitches();
			if(twitchNotification == null)
			{
				twitchNotification = GetProgressTwitchNotification(unlockedProgressTwitches);
			}

			if(twitchNotification == null)
			{
				// Daily twitches are added only when no progress notification was chosen.
				twitchNotification = UnlockDailyTwitch();
			}

			// The notification shows only when both story and twitcher notifications are enabled.
			if(twitchNotification != null && user.hasStoryEnabled && user.hasTwitcherNotifications)
			{
				showTwitcherNotification.Dispatch(twitchNotification);
			}

			twitcherDataService.SaveAndSync();
		}

		/// <summary>
		/// An empty feed marks the first unlock: it picks the first configured progress twitch,
		/// sets the last daily time to now, and clears the next time.
		/// </summary>
		private ProgressTwitch CheckForTwitcherUnlock()
		{
			ProgressTwitch firstProgressTwitch = null;

			if (user.highestWorldLevel >= LevelDataProvider.CalculateWorldLevelPair(settings.twitcher.unlockLevel) && userFeed.items.Count == 0)
			{
				firstProgressTwitch = config.progressTwitches[0];
				userFeed.lastDailyTwitchTime = Time.Now();
				userFeed.nextDailyTwitchTime = DateTime.MaxValue;
			}

			return firstProgressTwitch;
		}

		private List<ProgressTwitch> UnlockProgressTwitches()
		{
			var unlockedProgressTwitches = new List<ProgressTwitch>();
			foreach (ProgressTwitch progressTwitch in config.progressTwitches)
			{
				if (progressTwitch.unlockLevel <= user.highestWorldLevel &&
					!userFeed.Contains(progressTwitch.id))
				{
					userFeed.Add(progressTwitch.id, Time.Now());
					unlockedProgressTwitches.Add(progressTwitch);
				}
			}

			return unlockedProgressTwitches;
		}

		private TwitchBase GetProgressTwitchNotification(List<ProgressTwitch> unlockedProgressTwitches)
		{
			TwitchBase progressTwitchNotification = null;
			// Scans from the end, so the last unlocked twitch in config order whose unlock level
			// equals the current world level wins.
			for (int i = unlockedProgressTwitches.Count - 1; i >= 0; i--)
			{
				ProgressTwitch progressTwitch = unlockedProgressTwitches[i];
				if (progressTwitch.unlockLevel == levelDataProvider.currentWorldLevel)
				{
					progressTwitchNotification = progressTwitch;
					break;
				}
			}

			return progressTwitchNotification;
		}

		private DailyTwitch UnlockDailyTwitch()
		{
			DailyTwitch dailyTwitchNotification = null;
			var dailyTwitch = config.GetNextDailyTwitchIfAvailable(userFeed.lastDailyTwitchId, user.highestWorldLevel);
			DateTime now = Time.Now();
			if (dailyTwitch != null)
			{
				// A reply twitch is added at once. Any other twitch needs the scheduled time to
				// have passed, which cannot happen while nextDailyTwitchTime is DateTime.MaxValue.
				if (userFeed.nextDailyTwitchTime < now || dailyTwitch.reply)
				{
					dailyTwitchNotification = dailyTwitch;
					userFeed.AddDailyTwitch(dailyTwitchNotification.id, now);
				}
			}
			return dailyTwitchNotification;
		}
	}
}
