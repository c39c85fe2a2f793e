using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The game's audio. Nothing is played here; the service keeps what the game sets: the
    /// player's music and sound preferences and the world whose music would run.
    /// </summary>
    public class AudioService : MonoBehaviour, IAudioService
    {
        public AudioPlaybackService audioPlaybackService { get; private set; }

        public bool musicEnabled { get; private set; }

        public bool soundEnabled { get; private set; }

        public int currentWorldIndex { get; set; }

        private void Awake()
        {
            audioPlaybackService = new AudioPlaybackService();
            musicEnabled = true;
            soundEnabled = true;
        }

        public void Play(AudioId audioId, CharacterId characterId = CharacterId.Default, int variation = -1, float delay = 0, float loopDuration = 0.0f)
        {
        }

        /// <summary>
        /// No clips are loaded, so no id has a variation.
        /// </summary>
        public int GetVariationCount(AudioId audioId, CharacterId characterId = CharacterId.Default)
        {
            return 0;
        }

        public void SetUserPreferences(bool musicEnabled, bool soundEnabled)
        {
            this.musicEnabled = musicEnabled;
            this.soundEnabled = soundEnabled;
        }

        public void Crossfade(MusicStreamId from, MusicStreamId to, AudioId audioId = AudioId.Default)
        {
        }

        public void FadeIn(MusicStreamId id, AudioId audioId = AudioId.Default)
        {
        }

        public void FadeOut(MusicStreamId id)
        {
        }
    }
}
