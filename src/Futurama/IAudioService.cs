/*
 * Plays sound effects by audio id, character and variation, fades and crossfades music streams,
 * and takes the user's music and sound preferences. It exposes those preferences as read-only
 * flags.
 */
using UnityEngine;

#pragma warning disable RECS0018 // Comparison of floating point numbers with equality operator
namespace Alsanor.Futurama
{
    public interface IAudioService
    {
        bool musicEnabled { get; }
        bool soundEnabled { get; }

        /// <summary>
        /// The variation defaults to -1, and delay and loopDuration default to zero, so a plain
        /// call passes only the audio id.
        /// </summary>
        void Play(AudioId audioId, CharacterId characterId = CharacterId.Default, int variation = -1, float delay = 0, float loopDuration = 0.0f);
        int GetVariationCount(AudioId audioId, CharacterId characterId = CharacterId.Default);

        void SetUserPreferences(bool musicEnabled, bool soundEnabled);

        void Crossfade(MusicStreamId from, MusicStreamId to, AudioId audioId = AudioId.Default);
        void FadeIn(MusicStreamId id, AudioId audioId = AudioId.Default);
        void FadeOut(MusicStreamId id);
        /// <summary>
        /// This is write-only, so the world index is pushed in and never read back here.
        /// </summary>
        int currentWorldIndex { set; }
    }
}
