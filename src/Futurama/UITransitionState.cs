using System;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Counts the views (and the loading screen) in transition. transitionDuration is the longest
    /// duration registered since the count was last zero, and drops back to zero with it.
    /// </summary>
    public class UITransitionState : IUITransitionState
    {
        public Boolean transitionsActive
        {
            get { return amountViewsInTransition > 0; }
        }

        public Int32 amountViewsInTransition { get; private set; }

        public Single transitionDuration { get; private set; }

        public void RegisterTransition()
        {
            amountViewsInTransition++;
        }

        public void UnregisterTransition()
        {
            amountViewsInTransition--;
            if (amountViewsInTransition == 0)
            {
                transitionDuration = 0f;
            }
        }

        public void RegisterTransitionDuration(float duration)
        {
            transitionDuration = Math.Max(transitionDuration, duration);
        }
    }
}
