using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Plays audio clips directly, for views that hold their own clips (world map triggers,
    /// comics). Nothing here produces sound, so every call only ends at once.
    /// </summary>
    public class AudioPlaybackService
    {
        public void PlaySound(AudioClip clip, float volume)
        {
        }

        public void StartLoopedSound(AudioClip clip, float volume)
        {
        }

        public void StopLoopedSound(AudioClip clip, float fadeOutDuration)
        {
        }

        public void StopAllLoopedSounds(float fadeOutDuration)
        {
        }
    }
}
