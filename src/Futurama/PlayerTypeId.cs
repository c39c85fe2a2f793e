namespace Alsanor.Futurama
{
    /// <summary>
    /// Whose turn it is in a boss battle. User is also the turn of every other level.
    /// </summary>
    public enum PlayerTypeId
    {
        User,
        Boss
    }
}
