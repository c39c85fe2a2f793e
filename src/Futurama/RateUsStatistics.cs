/*
 * Holds a settable count of rounds in the current session, starting at zero.
 */
namespace Alsanor.Futurama
{
    public class RateUsStatistics : IRateUsStatistics
    {

        public RateUsStatistics()
        {
        }
        
        public int roundsInCurrentSession {get; set;}
        
    }
}
