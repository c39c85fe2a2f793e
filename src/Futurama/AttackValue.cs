namespace Alsanor.Futurama
{
    /// <summary>
    /// The damage a drone does in a boss battle.
    /// </summary>
    public class AttackValue
    {
        public int amount;
    }
}
