using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Options of the ShorterLivesRefillDuration event: the refill time that replaces the settings
    /// value while the event runs.
    /// </summary>
    public class EventOptionsShorterLivesRefillDuration : EventOptions
    {
        public EventOptionsShorterLivesRefillDuration(JSONNode data)
        {
            livesRefillTimeSeconds = data.GetInt("livesRefillTimeSeconds");
        }

        public int livesRefillTimeSeconds
        {
            get;
            private set;
        }
    }
}
