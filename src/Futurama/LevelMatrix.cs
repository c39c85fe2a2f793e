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

        public int width
        {
            get { return _cells.GetLength(0); }
        }

        public int height
        {
            get { return _cells.GetLength(1); }
        }

        /// <summary>
        /// x is the column and y the row; a cell outside the matrix throws.
        /// </summary>
        public char Get(int x, int y)
        {
            return _cells[x, y];
        }

        public void Set(int x, int y, char value)
        {
            _cells[x, y] = value;
        }
    }
}
