/*
 * Scrolls a row of objects along local x, wrapping each one inside the range from minPosition to
 * maxPosition, with a fixed spacing of offset between neighbours.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class BackgroundAnimationV1 : MonoBehaviour
    {
        public GameObject[] movingObjects;
        public float speed;
        public float minPosition;
        public float maxPosition;
        public float offset;
        public float position;

        void Update()
        {
            for (int i = 0; i < movingObjects.Length; i++)
            {
                GameObject movingObject = movingObjects[i];
                // Example: min 0, max 10, offset 2, position 9 puts object 0 at 9 and object 1 at
                // 11 % 10 = 1.
                float newPos = minPosition + (position + offset * i) % (maxPosition - minPosition);
                movingObject.transform.localPosition = new Vector3(newPos, 
                    movingObject.transform.localPosition.y, movingObject.transform.localPosition.z);
            }
            // The position keeps growing and only the remainder wraps it, so the objects move at
            // speed units per second.
            position += Time.deltaTime * speed;
        }
    }
}
