namespace Alsanor.Futurama
{
    /// <summary>
    /// What an in-game boost needs from the player before it can be used.
    /// </summary>
    public class BoostInfo
    {
        /// <summary>
        /// Number of board cells to select; 0 means the boost acts without a selection.
        /// </summary>
        public int requiredSelections { get; set; }
    }
}
