namespace Alsanor.Futurama
{
    /// <summary>
    /// Tutorial while the level's tutorial runs, Running for normal play, LastHurrah after a win.
    /// </summary>
    public enum GameMode
    {
        Tutorial,
        Running,
        LastHurrah
    }
}
