/*
 * Shakes a camera by moving its local position to random points around the spot captured in
 * OnEnable until a countdown ends.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class CameraShake : MonoBehaviour
    {
        public Transform camTransform;
        public float duration;

        private Vector3 originalPos;

        public float shakeAmount = 100f;
        public float decreaseFactor = 1;

        private void Awake()
        {
            if (camTransform == null)
            {
                camTransform = GetComponent(typeof(Transform)) as Transform;
            }

            Camera camera = camTransform.gameObject.GetComponent<Camera>();

            if (camera)
            {
                // An eventMask of zero stops this camera from sending mouse events to objects.
                camera.eventMask = 0;
            }
        }

        void OnEnable()
        {
            originalPos = camTransform.localPosition;
        }

        public void StartShake(float shakeDuration = 0.3f)
        {
            duration = shakeDuration;
        }

        void Update()
        {
            // Each frame jumps to a random point within shakeAmount of originalPos; with
            // decreaseFactor 1, StartShake() lasts about 0.3 seconds.
            if (duration > 0)
            {
                camTransform.localPosition = originalPos + UnityEngine.Random.insideUnitSphere * shakeAmount;
                duration -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                duration = 0f;
                // Runs on every frame without a shake, so any other local movement of this
                // transform is undone.
                camTransform.localPosition = originalPos;
            }
        }
    }
}
