/*
 * Flies an effect from the object tagged "TileClearStart" to a target in UI space, then swaps its
 * sprites for particles and shakes the camera; removal is set for the flight plus an explosion
 * time.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class TileClearEffect : BaseBoostEffect
    {
        public GameObject particleEffectContainer;

        public GameObject spriteContainer;

        public Animation flyAnimation;

        private CameraShake _cameraShake;
        public float cameraShakeStrength = 0.3f;

        public override void Init(IDictionary<string, object> options)
        {
            base.Init(options);

            // Each Init hides the particles and shows the sprites, so the effect starts in its
            // flying look.
            particleEffectContainer.SetActive(false);
            spriteContainer.SetActive(true);

            var startPosition = GameObject.FindWithTag("TileClearStart").transform;
            _cameraShake = FindObjectOfType<CameraShake>();

            transform.position = startPosition.position;

            Vector3 position = ToUISpace((Vector3) options["targetPosition"]);

            Sequence sequence = DOTween.Sequence();
            // Removal comes after 2 seconds: one for the flight and one left for the particles.
            secondsUntilRemove = TileClearEffectTiming.GetFullDuration();
            sequence.Append(transform.DOMove(position, TileClearEffectTiming.FLIGHT_DURATION));
            sequence.OnComplete(OnComplete);
            sequence.Play();

            flyAnimation.Play();
        }

        private void OnComplete()
        {
            particleEffectContainer.SetActive(true);
            spriteContainer.SetActive(false);
            // cameraShakeStrength is passed as the shake duration, 0.3 seconds by default, while
            // shakeAmount on CameraShake sets the distance.
            _cameraShake.StartShake(cameraShakeStrength);
        }

        public override float GetDuration(IDictionary<string, object> options)
        {
            // Reports only the 1-second flight, not the 2-second lifetime set in Init.
            return TileClearEffectTiming.FLIGHT_DURATION;
        }
    }

    public static class TileClearEffectTiming
    {
        public static float FLIGHT_DURATION = 1f;
        public static float EXPLOSION_DURATION = 1f;

        public static float GetFullDuration()
        {
            return FLIGHT_DURATION + EXPLOSION_DURATION;
        }
    }
}
