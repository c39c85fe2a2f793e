/*
 * An item's hitpoints left; HitItem takes one off per hit.
 */
namespace Alsanor.Futurama
{
    public class Hitpoints
    {
        public int amount;
    }
}
