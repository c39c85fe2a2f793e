/*
 * A mutable holder for one integer amount, which starts at 0.
 */
namespace Alsanor.Futurama
{
    public class ScoringValue
    {
        public int amount;
    }
}
