/*
 * Spirals the object inward onto a target point on a SpiralIn event. OnEvent turns the start into
 * polar coordinates (radius and angle) around the target plus OFFSET. A coroutine waits the event
 * delay plus START_DELAY before setting _isAnimating. Update then turns the angle and shrinks the
 * radius each frame until DURATION has passed. Enabling the object again snaps it back to its
 * start if a spiral was running.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class SpiralInAnimation : ComponentEventReceiverBase
    {
        protected static readonly Vector3 OFFSET = new Vector3(0, 1.4f);
        public static float DURATION = 1.5f;

        private bool _isAnimating;
        private Vector3 _startPosition;
        private Vector3 _targetPosition;

        private float _startTime;
        private float _radius;
        private float _thetaStart;
        private float ANGULAR_SPEED = Mathf.PI * 2;

        private float START_DELAY = 0.2f;

        public void OnEnable()
        {
            ResetEffect();
        }

        private void ResetEffect()
        {
            if (_isAnimating)
            {
                _isAnimating = false;
                transform.position = _startPosition;
            }
        }

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            float delay = 0f;

            if (itemEvent.id == ItemEventId.SpiralIn && itemEvent.options.ContainsKey("targetPosition"))
            {
                _startPosition = transform.position;
                // The cast to Vector2 drops any z, so the target has z 0, and Update flattens the
                // object onto it.
                _targetPosition = (Vector2)itemEvent.options["targetPosition"];
                _targetPosition += OFFSET;

                // Polar coordinates around target
                Vector3 relativeStart = _startPosition - _targetPosition;
                _radius = (float)System.Math.Sqrt(relativeStart.x * relativeStart.x + relativeStart.y * relativeStart.y);
                // Example: a start 3 right of and 4 above the target gives radius 5 and an angle
                // of about 0.93 rad; a start straight below gives Atan2 = -π/2, which is shifted
                // to 3π/2 so the angle stays in 0 to 2π.
                _thetaStart = (float)System.Math.Atan2(relativeStart.y, relativeStart.x);
                if (_thetaStart < 0)
                {
                    _thetaStart += Mathf.PI * 2;
                }

                StartCoroutine(StartAnimation(itemEvent.delay));
                // The returned time counts DURATION and the event delay but not START_DELAY.
                delay = DURATION + itemEvent.delay;
            }

            return delay;
        }

        private IEnumerator StartAnimation(float delay)
        {
            yield return new WaitForSeconds(delay + START_DELAY);
            _startTime = Time.time;
            _isAnimating = true;
        }

        private void Update()
        {
            if (_isAnimating)
            {
                // Time progress
                float time = Time.time - _startTime;

                // End animation
                if (time >= DURATION)
                {
                    _isAnimating = false;
                }

                // Clamping makes the last frame use the final easing values exactly.
                time = (time > DURATION) ? DURATION : time;

                // New polar coordinates around target
                float theta = _thetaStart + time * Equations.QuadEaseOut(time, DURATION, 0, ANGULAR_SPEED);
                // The radius is _radius times one minus the QuadEaseIn value for the range 0 to 1,
                // so the object sits on the target point when that value reaches 1.
                float radius = _radius * (1 - Equations.QuadEaseIn(time, DURATION, 0, 1));

                // Set new position
                Vector3 transformPosition = transform.position;
                transformPosition.x = _targetPosition.x + radius * Mathf.Cos(theta);
                transformPosition.y = _targetPosition.y + radius * Mathf.Sin(theta);
                transformPosition.z = _targetPosition.z;

                transform.position = transformPosition;
            }
        }
    }
}
