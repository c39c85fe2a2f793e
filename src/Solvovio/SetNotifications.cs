/*
 * Schedules the player's local notifications for lives refilled, inactivity reminders, the next
 * daily twitch and newly released levels. Execute first decides which kinds apply from the user's
 * toggles and current state, then calls one scheduler per kind. Each scheduler builds localized
 * text and a date and hands them to the notification service. The twitcher scheduler also records
 * the scheduled time in the user feed and saves that feed.
 */
namespace Alsanor.Solvovio
{
  using System;
  using Alsanor.ThreadSafe;
  using Alsanor.Utils;

  public class SetNotifications : strange.extensions.command.impl.Command
  {
    [Inject]
    public IUser user { get; set; }

    [Inject]
    public ISettings settings { get; set; }

    [Inject]
    public ILives lives { get; set; }

    [Inject]
    public INotificationService notifications { get; set; }

    [Inject]
    public ILocalizationService localizationService { get; set; }

    [Inject]
    public IFacebookService facebook { get; set; }

    [Inject]
    public ITwitcherUserFeed twitcherUserFeed { get; set; }

    [Inject]
    public ITwitcherConfig twitcherConfig { get; set; }

    [Inject]
    public ITwitcherFeedDataService twitcherFeedDataService { get; set; }

    /// <summary>
    /// Days of inactivity after which a reminder fires. Each entry schedules one notification.
    /// </summary>
    private static readonly int[] noActivityDays = new int[]
    {
      1,
      3,
      7,
      14,
      30,
      60,
      90,
      120,
      150,
      180
    };

    public override void Execute()
    {
      // Step 01: Check which notifications should be activated
      bool hasLivesRefilledNotification = user.hasFullLivesNotification && user.lives < lives.maxLives;
      bool hasReminderNotifications = user.hasReminderNotifications;
      bool hasTwitcherNotifications = user.hasTwitcherNotifications && user.hasStoryEnabled;
      bool hasNewLevelsAvailableNotification = user.hasNewLevelsAvailableNotification;
      Settings.ReleaseDates.LevelRelease nextRelease = null;
      if (hasNewLevelsAvailableNotification)
      {
        nextRelease = settings.releaseDates.GetNextReleaseInfo();
        // The notification is kept only when a next release exists and its date is still in the
        // future, which also ensures nextRelease is not null on the call below.
        hasNewLevelsAvailableNotification = (nextRelease != null) ? nextRelease.releaseDate > Time.UtcNow() : false;
      }

      // Step 02: Add notifications
      if (hasLivesRefilledNotification)  SetLivesRefilledNotification();
      if (hasReminderNotifications)      SetReminderNotifications();
      if (hasTwitcherNotifications)      SetTwitcherNotification();
      if (hasNewLevelsAvailableNotification) SetNewLevelsAvailableNotification(nextRelease.releaseDate.ToLocalTime());
    }

    private void SetLivesRefilledNotification()
    {
      var title = localizationService.GetText("notification_action");
      var text = GetText("livesrefilled");
      var epochTimestamp = Time.EpochTime();
      var nlat = user.nextLifeAt;

      // Nothing is scheduled when lives are already full or the next life time has already passed.
      if (user.lives < lives.maxLives && nlat > epochTimestamp)
      {
        var diff = nlat - epochTimestamp;
        var livesToRefill = this.lives.maxLives - user.lives - 1;
        // The time to full lives is the wait for the next life plus a full refill period for each
        // remaining missing life. For example, with 5 max lives, 2 lives, an 1800 s refill and 600
        // s until the next life, the result is 2 × 1800 + 600 = 4200 s.
        var seconds = (livesToRefill * this.lives.livesRefillTimeSeconds) + diff;
        var lastMatchTSP = user.lastMatchAt + this.lives.livesRefillTimeSeconds;

        if (lastMatchTSP > epochTimestamp)
        {
          diff = Math.Max(user.lastMatchAt + settings.livesRefillTimeSeconds - epochTimestamp + 60, diff);
        }

        // The notification date is the local time now plus the computed seconds and one more
        // second.
        var date = Time.Now().AddSeconds(seconds + 1);

        notifications.AddNotification(title, text, date);
      }
    }

    private void SetNewLevelsAvailableNotification(DateTime date)
    {
      var title = localizationService.GetText("notification_action");
      var text = GetText("newlevelsavailable");
      notifications.AddNotification(title, text, date);
    }

    private void SetReminderNotifications()
    {
      foreach (int i in noActivityDays)
      {
        var title = localizationService.GetText("notification_action");
        // Text keys are capped at 30 days, so the reminders for 60 to 180 days all use the
        // noactivity_30 text.
        var noActivityDay = i > 30 ? 30 : i;
        var key = string.Concat("noactivity_", noActivityDay);
        var text = GetText(key);
        // Fires one hour before the full day count, for example day 7 gives 7 × 24 − 1 = 167 hours
        // from now.
        var theHour = (i * 24) - 1;

        var notificationDate = Time.Now().AddHours(theHour);

        notifications.AddNotification(title, text, notificationDate);
      }
    }

    private void SetTwitcherNotification()
    {
      // The list is cleared first, so afterwards it holds at most the one time scheduled in this
      // run.
      twitcherUserFeed.dailyTwitchOSNotificationTimes.Clear();

      if (twitcherUserFeed.nextDailyTwitchTime != DateTime.MaxValue)
      {
        DailyTwitch nextTwitch = twitcherConfig.GetNextDailyTwitchIfAvailable(twitcherUserFeed.lastDailyTwitchId, user.highestWorldLevel);

        if (nextTwitch != null)
        {
          // The delay is the minimum hours plus SeededRandom.NextFloat() times the span between
          // the configured minimum and maximum.
          float random = settings.twitcher.delayOSNotificationMinHours + (SeededRandom.NextFloat() * (settings.twitcher.delayOSNotificationMaxHours - settings.twitcher.delayOSNotificationMinHours));
          DateTime dailyTwitchTime = Time.Now().AddHours(random);

          // Avoid notifications during certain hours
          float notificationHour = dailyTwitchTime.Hour;
          float noNotificationFrom = settings.noNotificationFromHour % 24;
          float noNotificationTo = settings.noNotificationToHour % 24;

          // A quiet window that wraps midnight is moved to start before zero. For example, 22 to 8
          // becomes −2 to 8, and the second test below catches hours from 22 to 23.
          if (noNotificationTo < noNotificationFrom)
          {
            noNotificationFrom -= 24;
          }

          if ((notificationHour >= noNotificationFrom && notificationHour < noNotificationTo) ||
            (notificationHour >= noNotificationFrom + 24 && notificationHour < noNotificationTo + 24))
          {
            // A time inside the window is pushed later by the window's length. With −2 to 8 that
            // is 10 hours, so 23:xx moves to 9:xx and 3:xx moves to 13:xx.
            dailyTwitchTime = dailyTwitchTime.AddHours(noNotificationTo - noNotificationFrom);
          }

          String titleString = localizationService.GetText("notification_twitcher_title");
          String authorString = localizationService.GetText(String.Format("twitcher_{0}_twitchername", nextTwitch.author));
          String bodyString = localizationService.GetText(String.Format("twitch_{0}", nextTwitch.id));
          String contentString = localizationService.GetText("notification_twitcher_format", authorString, bodyString);

          notifications.AddNotification(titleString, contentString, dailyTwitchTime);

          twitcherUserFeed.dailyTwitchOSNotificationTimes.Add(dailyTwitchTime);

          Log.InfoFormat("SCHEDULED TWITCHER NOTIFICATION Time:{0} Content:{1}",
            dailyTwitchTime, contentString);
        }
      }

      // The feed is saved even when no twitch was scheduled, so the cleared list is persisted too.
      twitcherFeedDataService.SaveAndSync();
    }

    private string GetText(string textId)
    {
      // Every notification body key gets this prefix, for example livesrefilled becomes
      // notification_loggedout_livesrefilled.
      string combinedTextId = "notification_loggedout_" + textId;
      return this.localizationService.GetText(combinedTextId);
    }
  }
}
