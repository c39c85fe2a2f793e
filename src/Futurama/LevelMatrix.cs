namespace Alsanor.Futurama
{
    /// <summary>
    /// One matrix of a level layer: width by height cells of single-character codes.
    /// </summary>
    public class LevelMatrix
    {
        private readonly char[,] _cells;

        /// <summary>
        /// Every cell starts as fill.
        /// </summary>
        public LevelMatrix(int width, int height, char fill)
        {
            _cells = new char[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    _cells[x, y] = fill;
                }
            }
        }
    }
}
