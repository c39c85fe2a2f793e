/*
 * Holds the event list loaded from JSON config and finds events by id or by the current time.
 * Update replaces the list, drops inactive entries, sorts by start and checks for overlaps, and
 * the in-order scans below rely on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public partial class Events : IEvents, IUpdateable
	{
		public Events()
		{
			events = new List<EventData>();
		}

		public List<EventData> events { get; private set; }

		public EventData GetEvent(int id)
		{
			return events.Find((item) => { return item.id == id; });
		}

		public EventData GetEvent(DateTime nowUTC, int lastEventId, WorldLevelPair userHighestWorldLevel)
		{
			// Find returns the earliest-starting match: running now, id above lastEventId, and
			// minWorldLevel below the user's level by the > operator of WorldLevelPair. It returns
			// null if no event matches.
			return events.Find((item) => { return item.start < nowUTC && item.end > nowUTC && item.id > lastEventId && userHighestWorldLevel > item.minWorldLevel; });
		}

		public int LastEventId(DateTime nowUTC)
		{
			int result = -1;

			foreach (var item in events)
			{
				// Stops at the first event still running or not yet started, so the result is the
				// last fully ended event's id, or -1.
				if (item.end > nowUTC || item.start > nowUTC)
				{
					break;
				}

				result = item.id;
			}

			return result;
		}

		public void Update(JSONNode data)
		{
			events.Clear();

			events = data.ToList((dict) => { return new EventData(dict); });
			CleanSortAndVerifyEvents();

			Log.InfoFormat("EVENTS : FOUND {0} EVENTS IN CONFIG", events.Count);
		}

		private void CleanSortAndVerifyEvents()
		{
			events = events.Where(x => x.active).ToList();
			events.Sort((x, y) => x.start.CompareTo(y.start));

			DateTime lastEndDate = DateTime.MinValue;
			bool valid = true;

			foreach (EventData child in events)
			{
				// Each sorted event must start no earlier than the previous one ends; a single
				// overlap rejects the whole config.
				if (child.start < lastEndDate)
				{
					Log.ErrorFormat("EVENTS : FAILED VERIFICATION FOR EVENT TYPE {0} STARTING {1}", child.eventType, child.start);

					valid = false;
					break;
				}

				lastEndDate = child.end;
			}

			if (!valid)
			{
				Log.Error("EVENTS : VERIFICATION FAILED -> CLEARING EVENTS");
				events.Clear();
			}
		}
	}
}
