using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Events queued for an item's view. The list starts empty and is handed to
    /// IComponentView.HandleItemEvents.
    /// </summary>
    public class ItemEvents
    {
        public List<Event> events = new List<Event>();

        /// <summary>
        /// One event for the view: what happens, after how many seconds, and its options. options
        /// starts empty, so keys can be set on a new event.
        /// </summary>
        public class Event
        {
            public ItemEventId id;
            public float delay;
            public IDictionary<string, object> options = new Dictionary<string, object>();
            public bool keepDefaultAnimationsRunning;

            /// <summary>
            /// Adds the item's base delay (its Delay under CId.ItemEventsBaseDelay) to this
            /// event's delay. An item without one leaves the delay as it is.
            /// </summary>
            public void AddBaseDelay(Entity item)
            {
                if (item.HasComponent(CId.ItemEventsBaseDelay))
                {
                    delay += item.GetComponent<Delay>(CId.ItemEventsBaseDelay).delay;
                }
            }
        }
    }
}
