using System;
using System.Globalization;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One timed event from the "events" config. Times are written like offer times
    /// ("yyyy/M/d H:m") and read as UTC.
    /// </summary>
    public class EventData
    {
        public const string KEY_ID = "id";
        public const string KEY_ACTIVE = "active";
        public const string KEY_START = "start";
        public const string KEY_END = "end";
        public const string KEY_TYPE = "type";
        public const string KEY_MIN_WORLD_LEVEL = "minWorldLevel";
        public const string KEY_OPTIONS = "options";

        public EventData(JSONNode data)
        {
            id = data.GetInt(KEY_ID);
            active = data.GetBoolean(KEY_ACTIVE, false);
            start = ParseDateTime(data.GetString(KEY_START, null));
            end = ParseDateTime(data.GetString(KEY_END, null));
            eventType = EnumUtils.ParseEnum<EventTypeId>(data.GetString(KEY_TYPE, EventTypeId.None.ToString()));
            // A missing minimum lets the event run from world 0, level 0.
            minWorldLevel = new WorldLevelPair();
            minWorldLevel.Update(data.GetNode(KEY_MIN_WORLD_LEVEL, null), new WorldLevelPair());
            options = CreateOptions(eventType, data.GetNode(KEY_OPTIONS, null));
        }

        public int id { get; private set; }
        public bool active { get; private set; }
        public DateTime start { get; private set; }
        public DateTime end { get; private set; }
        public EventTypeId eventType { get; private set; }
        public WorldLevelPair minWorldLevel { get; private set; }
        public EventOptions options { get; private set; }

        /// <summary>
        /// Only the types that have settings read the options node; the others get the base
        /// options.
        /// </summary>
        private static EventOptions CreateOptions(EventTypeId eventType, JSONNode data)
        {
            switch (eventType)
            {
                case EventTypeId.ShorterLivesRefillDuration:
                    return new EventOptionsShorterLivesRefillDuration(data);
                case EventTypeId.ExtraMoves:
                    return new EventOptionsExtraMoves(data);
                default:
                    return new EventOptions();
            }
        }

        private static DateTime ParseDateTime(string dateTimeString)
        {
            return DateTime.ParseExact(dateTimeString + "Z", OfferData.DATE_TIME_FORMAT_STRING, CultureInfo.InvariantCulture).ToUniversalTime();
        }
    }
}
