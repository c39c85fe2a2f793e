/*
 * Flies a drone onto a target in UI space, fires its Activate trigger on arrival and flies it out
 * again, with each index starting later by a fixed jitter. A static timing class gives the impact
 * delay and the full lifetime used for removal.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class SuperDroneDeliveryEffect : BaseBoostEffect
    {
        public Animator animator;
        private readonly Vector3 START_POSITION_OFFSET = new Vector3(-2200, 200, 0);
        private readonly Vector3 END_POSITION_OFFSET = new Vector3(1800, 200, 0);

        public override void Init(IDictionary<string, object> options)
        {
            base.Init(options);

            Vector3 position = ToUISpace((Vector3) options["targetPosition"]);
            // The drone starts 2200 units left of and 200 above the target, and ends 1800 right of
            // and 200 above it.
            transform.localPosition = position + START_POSITION_OFFSET;

            int index = (int) options["index"];
            secondsUntilRemove = SuperDroneDeliveryEffectTiming.GetFullDuration(index);

            Sequence sequence = DOTween.Sequence();
                // The start delay is 0.5 + 0.2 × index, e.g. 0.9 seconds for index 2; the fly-in
                // then takes 1 second, and the fly-out waits 1 second of beam time before its own
                // 1 second.
                sequence.SetDelay(SuperDroneDeliveryEffectTiming.INITIAL_DELAY + SuperDroneDeliveryEffectTiming.JITTER * index);
                sequence.Append(transform.DOMove(position, SuperDroneDeliveryEffectTiming.FLIGHT_DURATION)
                    .OnStart(() => { animator.SetTrigger("FlyIn"); })
                    .OnComplete(OnReachTarget)
                    .SetEase(Ease.OutCubic));
                sequence.Append(transform.DOLocalMove(position + END_POSITION_OFFSET, SuperDroneDeliveryEffectTiming.FLIGHT_DURATION)
                    .OnStart(() => { animator.SetTrigger("FlyOut"); })
                    .SetEase(Ease.InCubic)
                    .SetDelay(SuperDroneDeliveryEffectTiming.BEAM_DURATION));
                sequence.Play();
        }

        private void OnReachTarget()
        {
            animator.SetTrigger("Activate");
        }

        public override float GetDuration(IDictionary<string, object> options)
        {
            int index = (int) options["index"];
            return SuperDroneDeliveryEffectTiming.GetFullDuration(index);
        }
    }

    public static class SuperDroneDeliveryEffectTiming
    {
        public static float INITIAL_DELAY = .5f;
        public static float JITTER = .2f;
        public static float FLIGHT_DURATION = 1f;
        public static float BEAM_DURATION = 1f;

        public static float GetDelayForImpact(int impactIndex)
        {
            // Uses index + 1, so the impact time falls 0.2 seconds after the tween arrives: index
            // 0 gives 0.5 + 0.2 + 1 = 1.7, while the drone reaches the target at 1.5.
            return INITIAL_DELAY + JITTER * (impactIndex + 1) + FLIGHT_DURATION;
        }

        public static float GetFullDuration(int index)
        {
            // Index 0 gives 1.7 + 1 + 1 = 3.7 seconds.
            return GetDelayForImpact(index) + BEAM_DURATION + FLIGHT_DURATION;
        }
    }
}
