/*
 * Plays per-color warp field clips on the required Animation component. UpdateColor, Idle and
 * Initial events play an idle clip. WarpActivated plays an activated clip after the event delay
 * and then returns to idle. UpdateColor also stores the color index that both clip names are built
 * from.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    [RequireComponent(typeof(Animation))]
    public class WarpFieldView : ComponentEventReceiverBase
    {
        public const float ACTIVATED_ANIMATION_DURATION = 0.5f;

        private int _color;
        private Animation _animation;

        private void Awake()
        {
            _animation = GetComponent<Animation>();
        }

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            float delay = 0;

            switch (itemEvent.id)
            {
                case ItemEventId.UpdateColor:
                    _color = (int)itemEvent.options["color"];
                    RunIdleAnimation();
                    break;
                case ItemEventId.Idle:
                case ItemEventId.Initial:
                    RunIdleAnimation();
                    break;
                case ItemEventId.WarpActivated:
                    RunActivateAnimation(itemEvent.delay);
                    // The returned time uses the fixed 0.5 s constant, while the coroutine waits
                    // for the clip's own length.
                    delay = itemEvent.delay + ACTIVATED_ANIMATION_DURATION;
                    break;
            }
            return delay;
        }

        public void RunIdleAnimation()
        {
            // The clip list is taken to hold two clips per color, idle then activated, so color 2
            // needs more than 4 clips for idle and more than 5 for activated; the check counts
            // clips and does not look up the name.
            if (_color * 2 < _animation.GetClipCount())
            {
                _animation.Play(GetIdleAnimationId(), PlayMode.StopAll);
            }
            else
            {
                Log.Warning("WARP FIELD VIEW : IDLE ANIMATION MISSING FOR COLOR " + _color, string.Empty);
            }
        }

        private string GetIdleAnimationId()
        {
            // Color 0 gives warpfield_01_idle: the index is shown one-based with two digits.
            return string.Format("warpfield_{0:00}_idle", _color + 1);
        }

        public void RunActivateAnimation(float delay = 0)
        {
            if (_color * 2 + 1 < _animation.GetClipCount())
            {
                StartCoroutine(RunActivatedCoroutine(delay));
            }
            else
            {
                Log.Warning("WARP FIELD VIEW : IDLE ANIMATION MISSING FOR COLOR " + _color, string.Empty);
            }
        }

        private IEnumerator RunActivatedCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            _animation.Play(string.Format("warpfield_{0:00}_activated", _color + 1), PlayMode.StopAll);
            yield return new WaitForSeconds(_animation[string.Format("warpfield_{0:00}_activated", _color + 1)].length);
            RunIdleAnimation();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            if ((bool)_animation)
            {
                _animation.Stop();
            }
        }
    }
}
