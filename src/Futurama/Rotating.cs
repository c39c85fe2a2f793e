namespace Alsanor.Futurama
{
    /// <summary>
    /// A cannon's facing, one of the BoardNeighbors directions, and whether it turns.
    /// </summary>
    public class Rotating
    {
        public int direction;
        public bool isRotating;
    }
}
