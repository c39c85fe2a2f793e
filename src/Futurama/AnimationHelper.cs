using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Holds back the views of the items at the affected cells until an effect starting at the
    /// index reaches them: each waits the base delay plus the animation delay for every cell of
    /// distance. A longer delay already set on an item is kept.
    /// </summary>
    public class AnimationHelper : IAnimationHelper
    {
        [Inject]
        public IBoard board { get; set; }

        public void AddDelayedAnimation(int index, IList<int> affectedIndices, float animationDelay, float baseDelay = 0f)
        {
            foreach (var affectedIndex in affectedIndices)
            {
                float delay = baseDelay + board.GetDistance(index, affectedIndex) * animationDelay;
                foreach (Entity item in board.GetItemsAt(affectedIndex))
                {
                    Delay itemDelay = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                    itemDelay.delay = System.Math.Max(itemDelay.delay, delay);
                }
            }
        }
    }
}
