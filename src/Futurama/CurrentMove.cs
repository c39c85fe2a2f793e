namespace Alsanor.Futurama
{
    /// <summary>
    /// The swap being made: the cell dragged from, the cell dragged to, and whether a drag has
    /// started. -1 means no cell.
    /// </summary>
    public class CurrentMove : ICurrentMove
    {
        public CurrentMove()
        {
            origin = -1;
            target = -1;
        }

        public int origin { get; set; }
        public int target { get; set; }
        public bool dragStarted { get; set; }
    }
}
