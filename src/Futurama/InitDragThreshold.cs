/*
 * Sets the EventSystem's drag threshold to a share of the screen height, so drags need the same
 * relative distance at any resolution.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
    public class InitDragThreshold : MonoBehaviour
    {
        public float dragThresholdFactor;

        void Start()
        {
            EventSystem eventSystem = GetComponent<EventSystem>();
            if (eventSystem != null)
            {
                // The factor is a percentage: a height of 1080 and a factor of 2 give 21.6, which
                // is truncated to 21 pixels.
                eventSystem.pixelDragThreshold = (int)(Screen.height * dragThresholdFactor / 100f);
            }
        }
    }
}
