/*
 * Drives a legacy Animation clip from the world map's animationPosition, also found on the
 * WorldMapTouchController. InSyncWithShip scrubs the clip to match the position. TriggeredByShip
 * plays it once when the position crosses a start point. The component runs in edit mode, but
 * Update only acts while playing.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(Animation))]
	[ExecuteInEditMode]
	public class WorldmapAnimationTriggerV1 : MonoBehaviour
	{
		public enum AnimationType
		{
			InSyncWithShip,
			TriggeredByShip
		}

		Animation _animation;
		private WorldMapTouchController rootAnimation;
		private float _prevAnimationPos;

		public AnimationType type;

		/// <summary>
		/// In TriggeredByShip a negative value means reverse playback, triggered when the position
		/// falls below its absolute value.
		/// </summary>
		public float animationStart;
		public float animationLength;
		public string animationName;

		// Use this for initialization
		public void Start()
		{
			rootAnimation = FindObjectOfType<WorldMapTouchController>();

			if (!(bool)rootAnimation)
			{
				Log.Error("WorldmapAnimationTriggerV1 : COULD NOT FIND WORLDMAP_TOUCH_CONTROLLER");
			}
			
			_animation = GetComponent<Animation>();
		}

		public void Update()
		{
			if (Application.isPlaying && rootAnimation != null && _animation != null)
			{
				float animationPos = rootAnimation.animationPosition;

				switch (type)
				{
					case AnimationType.InSyncWithShip:
						// Example: start 10, length 5 and position 12 give 0.4. The result is
						// clamped to the range 0 to 1.
						var localPos = (animationPos - animationStart) / animationLength;
						localPos = Mathf.Min(1.0f, Mathf.Max(0.0f, localPos));

						var state = _animation[animationName];
						state.normalizedTime = localPos;
						// The state is enabled only for the Sample call and disabled right after,
						// so the clip shows the chosen frame without playing on its own.
						state.enabled = true;
						state.weight = 1;
						_animation.Sample();
						state.enabled = false;
						break;
					case AnimationType.TriggeredByShip:
						if (animationStart >= 0)
						{
							// Fires only on the frame the position rises past the start, and not
							// while the clip is still playing.
							if (animationPos >= animationStart && _prevAnimationPos < animationStart && !_animation.isPlaying)
							{
								_animation[animationName].speed = 1;
								_animation[animationName].time = 0;
								_animation.Play(animationName);
							}
						}
						else
						{
							// Example: start -4 plays the clip backwards from its end when the
							// position drops from above 4 to below 4.
							if (animationPos < Mathf.Abs(animationStart) && _prevAnimationPos > Mathf.Abs(animationStart) && !_animation.isPlaying)
							{
								_animation[animationName].speed = -1;
								_animation[animationName].time = _animation[animationName].length;
								_animation.Play(animationName);
							}
						}

						break;
				}

				_prevAnimationPos = animationPos;
			}
		}
	}
}
