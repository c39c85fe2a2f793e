namespace Alsanor.Futurama
{
    /// <summary>
    /// The looping music streams that the audio service fades between.
    /// </summary>
    public enum MusicStreamId
    {
        WorldMap,
        Game
    }
}
