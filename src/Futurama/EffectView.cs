/*
 * Base component for a timed visual effect. Subclasses read their settings in Init, and Run
 * triggers "Run" on the animators at a given speed. Removal comes either once secondsUntilRemove
 * has elapsed in Update or after an AutoDestroyAfterTime delay. Both paths end in CleanUp, which
 * first reports the effect's id to onCleanup and then hands the object to ItemEffectPool, or
 * destroys it when no pool instance exists.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Futurama;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class EffectView : MonoBehaviour
    {
        /**
		 * If false, the EffectView is responsible for destorying itself when it's time.
		 */
        public bool destroyWhenFinished = true;

        public EffectId[] effectsToRemove = new EffectId[0];

        public float duration;

        public Animator[] animators;
        public float secondsUntilRemove;
        public EffectId id;
        public EffectViewScope scope;
        public System.Action<EffectId> onCleanup;

        private float _timeElapsed;
        private bool _isRunning;

        public virtual void Init(IDictionary<string, object> options)
        {
        }

        public virtual void Run(float speed = 1)
        {
            _isRunning = true;
            // The serialized array only acts as a switch here. The animators actually triggered
            // are the ones found on this object and its children, through a local that shadows the
            // field.
            if (animators != null && animators.Length > 0)
            {
                Animator[] animators = GetComponentsInChildren<Animator>();

                if (animators != null && animators.Length > 0)
                {
                    foreach (Animator animator in animators)
                    {
                        animator.speed = speed;
                        animator.SetTrigger("Run");
                    }
                }
            }
        }


        private void Update()
        {
            // A secondsUntilRemove of zero or less turns off timed removal, and so does clearing
            // destroyWhenFinished.
            if (this.destroyWhenFinished && _isRunning && secondsUntilRemove > 0)
            {
                _timeElapsed += Time.deltaTime;
                if (_timeElapsed > secondsUntilRemove)
                {
                    _isRunning = false;
                    CleanUp();
                }
            }
        }

        public virtual void ResetEffectForPooling()
        {
        }

        public void AutoDestroyAfterTime(float time)
        {
            // Runs regardless of destroyWhenFinished and of whether Run was called.
            StartCoroutine(RemoveDelayed(time));
        }

        IEnumerator RemoveDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            CleanUp();
        }

        public virtual float GetDuration(IDictionary<string, object> options)
        {
            return duration;
        }

        public void CleanUp()
        {
            if (onCleanup != null)
            {
                onCleanup(id);
            }

            if (ItemEffectPool.instance != null)
            {
                // Only the pooled path resets the elapsed time, so a reused object starts its
                // removal countdown from zero.
                _timeElapsed = 0;
                ResetEffectForPooling();
                ItemEffectPool.instance.PoolOrRemoveObject(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
