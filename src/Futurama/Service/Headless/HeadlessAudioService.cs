/*
 * Audio service that plays nothing. Both enabled flags report false, preferences are ignored, and
 * playback, fade and crossfade calls return at once. Variation counts are zero, and GetMusicStream
 * returns null, so callers must handle a missing stream. Only currentWorldIndex keeps a value that
 * is set.
 */
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Service;
using UnityEngine;

namespace Alsanor.Futurama.Service.Headless
{
	public class HeadlessAudioService : IAudioService
	{
		public HeadlessAudioService() { }

		/// <summary>
		/// Stores whatever is assigned; no other member of this class reads it.
		/// </summary>
		public int currentWorldIndex { get; set; }

		public bool musicEnabled
		{
			get { return false; }
		}

		public bool soundEnabled
		{
			get { return false; }
		}

		#region IAudioService implementation

		/// <summary>
		/// Ignores every argument, so no sound is ever scheduled, whatever the delay or loop
		/// duration.
		/// </summary>
		public void Play(AudioId audioId, CharacterId characterId = CharacterId.Default, int variation = -1, float delay = 0.0f, float loopDuration = 0)
		{

		}

		public void SetUserPreferences(bool musicEnabled, bool soundEnabled)
		{

		}

		public int GetVariationCount(AudioId audioId, CharacterId characterId = CharacterId.Default)
		{
			return 0;
		}

		public void SetMusicStreamTrack(MusicStreamId id, int trackIndex)
		{
		}

		/// <summary>
		/// Returns null for every stream id.
		/// </summary>
		public IMusicStream GetMusicStream(MusicStreamId id)
		{
			return null;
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

		public void PlaySound(AudioClip clip, float volume)
		{
		}

		#endregion
	}
}
