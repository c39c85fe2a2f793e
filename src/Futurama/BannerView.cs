using System;
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the banner and menu views that animate in and out through their Animator ("IN",
    /// "OUT"). The callback runs once the triggered animation has played.
    /// </summary>
    public class BannerView : WireableView
    {
        /// <summary>
        /// An inactive banner cannot start coroutines: the trigger is skipped and the callback
        /// never runs. Without an Animator there is no wait and the callback runs at once.
        /// </summary>
        public void TriggerAnimation(string animationTrigger, float startDelay = 0f, Action callback = null)
        {
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(TriggerAnimationAndExecute(animationTrigger, startDelay, callback));
            }
        }

        private IEnumerator TriggerAnimationAndExecute(string animationTrigger, float startDelay, Action callback)
        {
            Animator animator = GetComponent<Animator>();
            if (animator != null)
            {
                yield return new WaitForSeconds(startDelay);
                animator.SetTrigger(animationTrigger);
                // The Animator enters the triggered state on its next update, so its length is
                // read a frame later.
                yield return null;
                yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
            }
            if (callback != null)
            {
                callback();
            }
        }
    }
}
