/*
 * A ScriptableObject asset holding tunable world-map path values with their defaults.
 */
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WorldMapPathProperties : ScriptableObject
    {
        public float speedMultiplier = 1f;
        public float draggingSensitivity = 0.1f;
        public float rubberBandDistanceFriction = 5f;
        public float minSqrtShipCameraDistance = 20f;
    }
}
