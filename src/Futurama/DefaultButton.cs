/*
 * Gives press feedback. Pressing sets the object's x and y scale to exactly 0.95 and leaves z
 * alone, and releasing plays the default clip of the Animation component on the same object.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class DefaultButton : MonoBehaviour
    {
        private void OnPress(bool isDown)
        {
            if (isDown)
            {
                Vector3 scale = transform.localScale;
                scale.x = 0.95f;
                scale.y = 0.95f;
                transform.localScale = scale;
            }
            else
            {
                GetComponent<Animation>().Play();
            }
        }
    }
}
