/*
 * Keeps the event currently in progress, and reports EventTypeId.None as its type while no event
 * is set.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public partial class Events
	{
		public EventData currentEvent { get; set; }

		public EventTypeId currentEventType
		{
			get
			{
				if (currentEvent == null)
				{
					return EventTypeId.None;
				}
				else
				{
					return currentEvent.eventType;
				}
			}
		}
	}
}
