/*
 * Plays a random legacy animation clip from this object's Animation at a fixed interval. The
 * interval is drawn once at start from minTime to maxTime. It runs on real time, so it ignores
 * timeScale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	[RequireComponent(typeof(Animation))]
	public class PlayRandomLegacyAnimationV1 : MonoBehaviour
	{
		public float minTime = 2f;
		public float maxTime = 20f;
		private Animation animation;
		private string[] list;
		private float _nextTime;
		private float _loopSeed;

		void Start()
		{
			animation = GetComponent<Animation>();
			list = GetAnimationNames(animation);
			// The interval is chosen only once, so each instance repeats at its own steady rate.
			_loopSeed = UnityEngine.Random.Range(minTime, maxTime);
		}

		void PlayRandom()
		{
			// The integer Random.Range excludes its upper bound, so any clip can be chosen. The
			// Animation needs at least one clip. Mix blends with clips already playing.
			animation.Play(list[UnityEngine.Random.Range(0, list.Length)], AnimationPlayMode.Mix);
		}

		void Update()
		{
			if (Time.realtimeSinceStartup > _nextTime)
			{
				// _nextTime starts at 0, so the first Update plays a clip at once.
				_nextTime = Time.realtimeSinceStartup + _loopSeed;
				PlayRandom();
			}
		}

		string[] GetAnimationNames(Animation anim)
		{
			List<string> results = new List<string>();
			foreach (AnimationState state in anim)
			{
				results.Add(state.name);
			}
			return results.ToArray();
		}
	}
}
