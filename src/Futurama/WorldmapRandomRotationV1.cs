/*
 * Spins the object around a random unit axis at a random speed, from _speedMin to _speedMax
 * degrees per second, both chosen once in Awake. It turns itself off while its renderer is off
 * screen and back on when visible.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WorldmapRandomRotationV1 : MonoBehaviour
    {
        public float _speedMin = 1.0f;
        public float _speedMax = 3.0f;
        private float speed;
        private Vector3 rotationVector;

        void Awake()
        {
            speed = UnityEngine.Random.Range(_speedMin, _speedMax);
            rotationVector = UnityEngine.Random.insideUnitSphere.normalized;
        }

        void Update()
        {
            // The product is evaluated first, so each frame's angle of speed times deltaTime is
            // reduced modulo 360.
            transform.Rotate(rotationVector, 1f * speed * Time.deltaTime % 360f);
        }

        void OnBecameVisible()
        {
            enabled = true;
        }

        void OnBecameInvisible()
        {
            enabled = false;
        }
    }
}
