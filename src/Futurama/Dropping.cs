namespace Alsanor.Futurama
{
    /// <summary>
    /// Whether emptied cells get new items while the board drops.
    /// </summary>
    public class Dropping : IDropping
    {
        public Dropping()
        {
            shouldSpawn = true;
        }

        public bool shouldSpawn { get; set; }
    }
}
