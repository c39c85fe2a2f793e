namespace Alsanor.Futurama
{
    /// <summary>
    /// The six directions of the hexagonal board, numbered clockwise from NORTH, 60 degrees apart.
    /// </summary>
    public static class BoardNeighbors
    {
        public const int NORTH = 0;
        public const int SOUTH = 3;
        public const int COUNT = 6;

        /// <summary>
        /// The direction pointing the other way, e.g. NORTH gives SOUTH.
        /// </summary>
        public static int OPPOSITE_OF(int direction)
        {
            return (direction + COUNT / 2) % COUNT;
        }
    }
}
