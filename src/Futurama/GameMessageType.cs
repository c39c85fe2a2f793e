namespace Alsanor.Futurama
{
    /// <summary>
    /// The message shown over the board. None shows nothing.
    /// </summary>
    public enum GameMessageType
    {
        None,
        Hint,
        Reshuffle,
        Companion,
        Cascade,
        Celebration
    }
}
