namespace Alsanor.Futurama
{
    /// <summary>
    /// Pairs a portal entrance with its exit: both carry the same id, the level's options cell.
    /// </summary>
    public class Connection
    {
        public string id;
    }
}
