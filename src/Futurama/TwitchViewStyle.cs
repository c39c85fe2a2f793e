namespace Alsanor.Futurama
{
    /// <summary>
    /// How a feed row is drawn: a character's post, a post by Twitcher itself, or a system line.
    /// </summary>
    public enum TwitchViewStyle
    {
        Normal,
        Twitcher,
        System
    }
}
