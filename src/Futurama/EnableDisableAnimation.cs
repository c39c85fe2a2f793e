/*
 * Plays the attached Animation component whenever the object is enabled and stops it when
 * disabled; without that component both handlers do nothing.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class EnableDisableAnimation : MonoBehaviour
    {
        private void OnEnable()
        {
            if (GetComponent<Animation>())
                GetComponent<Animation>().Play();
        }

        private void OnDisable()
        {
            if (GetComponent<Animation>())
                GetComponent<Animation>().Stop();
        }
    }
}
