using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A move of an item's view across the screen, in screen coordinates, over duration seconds.
    /// </summary>
    public class Moving
    {
        public float startX;
        public float startY;
        public float targetX;
        public float targetY;
        public float duration;

        /// <summary>
        /// A move from one cell's screen position to another's.
        /// </summary>
        public static Moving Between(IBoard board, int from, int to, float duration)
        {
            var start = board.GetScreenPos(from);
            var end = board.GetScreenPos(to);
            return new Moving()
            {
                startX = start.x,
                startY = start.y,
                targetX = end.x,
                targetY = end.y,
                duration = duration
            };
        }

        /// <summary>
        /// Starts this move on the item, or, if the item is already moving, queues it behind.
        /// </summary>
        public void StartOn(Entity item)
        {
            if(item.HasComponent(CId.Moving))
            {
                item.EnsureComponent<MovingQueue>(CId.MovingQueue).queue.Enqueue(this);
            }
            else
            {
                item.AddComponent(CId.Moving, this);
            }
        }
    }
}
