/*
 * Plays sound clips when the parent WorldMapTouchController's animationPosition crosses trigger
 * points in a chosen direction. Each frame compares the current position with the one from the
 * previous frame, so a trigger fires on the frame it is crossed and not while the position stays
 * in range. It needs the AudioService from the "Services" object, and nothing plays while sound is
 * disabled.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class WorldMapSoundTriggerV1 : MonoBehaviour
	{

		public enum SoundTriggerType
		{
			Forward,
			Backward
		}

		[Serializable]
		public struct SoundTrigger
		{
			public SoundTriggerType type;
			public AudioClip clip;
			/// <summary>
			/// Forward triggers fire when moving up through this point, and Backward triggers fire
			/// when moving down through it.
			/// </summary>
			public float triggerAnimationPosition;
			/// <summary>
			/// This is the far end of the range where the trigger may fire: above the trigger point
			/// for Forward and below it for Backward.
			/// </summary>
			public float maxTriggerPosition;
			public float volume;
		}

		public SoundTrigger[] triggers;
		WorldMapTouchController _rootAnimation;

		AudioService _audioService;
		float _prevAnimationPos;

		public void Awake()
		{
			_rootAnimation = GetComponentInParent<WorldMapTouchController>();
			GameObject servicesGameObject = GameObject.FindGameObjectWithTag("Services");
			if (servicesGameObject != null)
			{
				_audioService = servicesGameObject.GetComponent<AudioService>();
			}
			else
			{
				Log.Warning("Couldn't find AudioService!");
			}

			if (!_rootAnimation)
			{
				Log.Warning("Couldn't find WorldMapTouchController!");
			}
		}

		public void Update()
		{
			if (Application.isPlaying && _audioService != null)
			{
				// Returns before storing the position, so _prevAnimationPos keeps its last value
				// while sound is off.
				if (!_audioService.soundEnabled) return;

				float pos = _rootAnimation.animationPosition;
				foreach (SoundTrigger s in triggers)
				{
					switch (s.type)
					{
						case SoundTriggerType.Forward:
							// Example: trigger 2, max 3, previous 1.8, now 2.1 fires. On the next
							// frame the previous value is 2.1, so it does not fire again.
							if (s.triggerAnimationPosition <= pos && s.maxTriggerPosition >= pos && s.triggerAnimationPosition > _prevAnimationPos)
							{
								_audioService.audioPlaybackService.PlaySound(s.clip, s.volume);
							}
							break;
						case SoundTriggerType.Backward:
							// This mirrors the forward case. The position must fall from above the
							// trigger into the range from max up to the trigger.
							if (s.triggerAnimationPosition >= pos && s.maxTriggerPosition <= pos && s.triggerAnimationPosition < _prevAnimationPos)
							{
								_audioService.audioPlaybackService.PlaySound(s.clip, s.volume);
							}
							break;
					}
				}
				_prevAnimationPos = pos;
			}
		}
	}
}
