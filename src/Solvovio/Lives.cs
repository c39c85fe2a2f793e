/*
 * Derives lives limits from injected services. The maximum is the settings value plus extra lives
 * from the user's collection rewards. The refill time comes from the active event's options during
 * a ShorterLivesRefillDuration event, and from settings otherwise. Both read 0 while settings is
 * not injected.
 */
namespace Alsanor.Solvovio
{
    public class Lives : ILives
    {
        public Lives()
        {
        }

        [Inject]
        public ISettings settings { get; set; }
        [Inject]
        public IEvents   events   { get; set; }
        [Inject]
        public IUser     user     { get; set; }

        public int maxLives
        {
            get
            {
                if (settings == null)
                {
                    return 0;
                }

                return settings.maxLives + user.collectionsData.rewardExtraLives;
            }
        }

        public int livesRefillTimeSeconds
        {
            get
            {
                if (settings == null)
                {
                    return 0;
                }

                if (events.currentEventType == EventTypeId.ShorterLivesRefillDuration)
                {
                    return events.currentEvent.options.As<EventOptionsShorterLivesRefillDuration>().livesRefillTimeSeconds;
                }
                else
                {
                    return settings.livesRefillTimeSeconds;
                }
            }
        }
    }
}
