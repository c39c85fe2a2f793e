/*
 * Shows one star on a level node and plays its effects.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class LevelNodeStarView : MonoBehaviour
    {
        public ParticleSystem starEarnedParticles;

        public bool earned
        {
            // Setting true activates the star and plays the "Node_got_star" clip if there is an
            // Animation. Setting false only deactivates it.
            set
            {
                gameObject.SetActive(value);
                if (value)
                {
                    var anim = GetComponent<Animation>();
                    if (anim)
                    {
                        anim.Play("Node_got_star");
                    }
                }
            }
        }

        /// <summary>
        /// Plays the unlock particles separately from the earned flag, and does nothing when none
        /// are assigned.
        /// </summary>
        public void PlayStarUnlockParticles()
        {
            if (starEarnedParticles)
            {
                starEarnedParticles.Play();
            }
        }
    }
}
