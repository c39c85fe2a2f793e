namespace Alsanor.Futurama
{
    /// <summary>
    /// Tells whether data syncing is wanted right now; the world map turns it on while it shows.
    /// </summary>
    public class DataSync : IDataSync
    {
        public DataSync()
        {
        }

        public bool active { get; set; }
    }
}
