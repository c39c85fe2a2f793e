namespace Alsanor.Futurama
{
    /// <summary>
    /// A possible swap, held by PossibleMove: the item at origin goes to target and the one at
    /// target to origin.
    /// </summary>
    public class Move
    {
        public int origin { get; set; }
        public int target { get; set; }
    }
}
