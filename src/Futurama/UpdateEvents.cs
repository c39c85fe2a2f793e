using Alsanor.Foundation.Localization;
//! [Injection and Signalling]
using strange.extensions.command.api;
using strange.extensions.command.impl;
using System;

namespace Alsanor.Futurama
{
  /// <summary>
  /// Command executed for updating events.
  /// </summary>
  public class UpdateEvents : Command
  {
    /// <summary>
    /// Number of seconds to account for before deciding that an event
    /// has finished or hasn't yet started.
    /// </summary>
    private const int GRACE_MARGIN_SECONDS = 60;

    //! [Injection and Signalling]
    // Injected data for the command.
    [Inject]
    public IUser  user { get; set; }
    [Inject]
    public IEvents events { get; set; }

    //! [Execute]
    // This method is called every time the signal bound to the command is dispatched.
    public override void Execute()
    {
      // The same instant is used as a DateTime for config lookups and as epoch seconds for the
      // stored end time.
      DateTime   now = Alsanor.ThreadSafe.Time.UtcNow();
      int        unixTimestampNow = Alsanor.ThreadSafe.Time.EpochTime(now);
      int        currentEventId = user.events.currentEventId;
      EventData  currentEvent = null;

      // Check if the current event finished
      if (currentEventId > -1) {
        Log.InfoFormat("UPDATE EVENTS : CURRENT EVENT ID {0}", currentEventId);
        currentEvent = events.GetEvent(currentEventId);
        // A current id missing from config is reset. Otherwise the event is dropped only outside a
        // 60 s grace window. For example, an end of 1000 stays valid until now passes 1060.
        if (currentEvent == null) {
          Log.InfoFormat("UPDATE EVENTS : COULD NOT FIND CURRENT EVENT ID = {0} IN CONFIG -> RESET", currentEventId);
          user.events.ResetCurrent();
        }
        else if (user.events.currentEventEnd < (unixTimestampNow - GRACE_MARGIN_SECONDS) ||
                 Alsanor.ThreadSafe.Time.EpochTime(currentEvent.start) > (unixTimestampNow + GRACE_MARGIN_SECONDS)) {
          Log.InfoFormat("UPDATE EVENTS : CURRENT EVENT ID = {0} HAS FINISHED -> RESET", currentEventId);
          // lastEventId only ever grows, so the finished event id is kept after the reset.
          user.events.lastEventId = Math.Max(user.events.lastEventId, currentEventId);
          user.events.ResetCurrent();
          currentEvent = null;
        }
        else {
          Log.InfoFormat("UPDATE EVENTS : CURRENT EVENT TYPE = {0}", currentEvent.eventType);
          // Stamps the last moment the event was seen running.
          user.events.currentEventLastTimestamp = unixTimestampNow;
        }
      }

      // Check if there is a new event
      currentEventId = user.events.currentEventId;
      // Re-read after the reset above, so a finished event can be replaced in the same run.
      if (currentEventId < 0) {
        // Are there any events that should be shown?
        int  lastEventId = user.events.lastEventId;
        currentEvent = events.GetEvent(now, lastEventId, user.highestWorldLevel);
        if (currentEvent != null) {
          Log.InfoFormat(
            "UPDATE EVENTS : FOUND NEW EVENT ID = {0}, TYPE = {1}, DURATION = {2}-{3}, NOW = {4}",
            currentEvent.id,
            currentEvent.eventType,
            currentEvent.start,
            currentEvent.end,
            now
          );
          user.events.currentEventId = currentEvent.id;
          // Stored as epoch seconds because the finish check compares it with unixTimestampNow.
          user.events.currentEventEnd = Alsanor.ThreadSafe.Time.EpochTime(currentEvent.end);
          user.events.currentEventLastTimestamp = unixTimestampNow;
        }
        else {
          Log.InfoFormat("UPDATE EVENTS : NO CURRENT EVENT");
        }
      }

      // Update last event id
      user.events.lastEventId = Math.Max(user.events.lastEventId, events.LastEventId(now));

      // Update the events config
      events.currentEvent = currentEvent;
    }
  }
}
