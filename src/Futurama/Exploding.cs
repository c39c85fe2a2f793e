namespace Alsanor.Futurama
{
    /// <summary>
    /// An explosion: its radius in cells, how many times it goes off, and whether it clears every
    /// layer of a cell.
    /// </summary>
    public class Exploding
    {
        public int radius;
        public int amount;
        public bool destroyAllLayers;
    }
}
