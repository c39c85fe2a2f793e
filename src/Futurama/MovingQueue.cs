using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Moves waiting behind the item's current Moving, played in order. The queue starts empty.
    /// </summary>
    public class MovingQueue
    {
        public Queue<Moving> queue = new Queue<Moving>();
    }
}
