namespace Alsanor.Futurama
{
    /// <summary>
    /// The game's name for the shared logger, as some files write it (Alsanor.Futurama.Log).
    /// </summary>
    public class Log : Alsanor.Log
    {
    }
}
