/*
 * Plays a bubble's in or out animation only when the requested visibility differs from the last
 * one, so repeated requests replay nothing.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class BubbleView : MonoBehaviour
    {
        public Animation bubbleAnimation;

        private bool _bubbleVisibility;

        private const string BUBBLE_IN_ANIMATION = "BubbleIn";
        private const string BUBBLE_OUT_ANIMATION = "BubbleOut";

        private void Awake()
        {
            _bubbleVisibility = false;
        }

        /// <summary>
        /// Because Awake sets _bubbleVisibility to false, a first call with false plays no
        /// animation, and only a first true plays BubbleIn.
        /// </summary>
        public void SetVisibility(bool visibility)
        {
            if(_bubbleVisibility != visibility)
            {
                _bubbleVisibility = visibility;

                if (visibility)
                {
                    bubbleAnimation.Play(BUBBLE_IN_ANIMATION);
                }
                else
                {
                    bubbleAnimation.Play(BUBBLE_OUT_ANIMATION);
                }
            }
        }
    }
}
