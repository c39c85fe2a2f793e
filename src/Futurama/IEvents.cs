/*
 * Holds an updateable event list with a settable current event. GetEvent finds an event by id, or
 * by UTC time, the last event id and the user's highest world and level.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;

    public interface IEvents : IUpdateable
    {
        List<EventData> events { get; }
        EventData currentEvent { get;set; }
        EventTypeId currentEventType { get; }

        EventData GetEvent(int id);
        EventData GetEvent(DateTime nowUTC, int lastEventId, WorldLevelPair userHighestWorldLevel);

        int LastEventId(DateTime nowUTC);
    }
}
