/*
 * Plays a legacy Animation clip in steps. Start waits one second and then plays from step 0. Each
 * click while the clip is stopped reports the next step and resumes from the time that Pause
 * saved.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	public class ComicAnimationControllerV1 : ComicBaseController
	{
		private float _currentPlaybackPosition = 0;

		public string animationName;
		public int animationSteps;
		private int _stepIndex = 0;

		public override int stepCount {
			get { return animationSteps; }
		}

		private void Start()
		{
			Invoke("Play", 1f);
		}

		private void Play()
		{
			_stepIndex = 0;
			OnNextStep(_stepIndex);
			GetComponent<Animation>().Play();
		}

		protected virtual void Update()
		{
			if(Input.GetMouseButtonDown(0) && !GetComponent<Animation>().isPlaying)
			{
				OnNextStep(++_stepIndex);
				// Resumes from the time stored by Pause instead of from the start.
				GetComponent<Animation>()[animationName].time = _currentPlaybackPosition;
				GetComponent<Animation>().Play();
			}
		}

		public void Pause()
		{
			_currentPlaybackPosition = GetComponent<Animation>()[animationName].time;
			GetComponent<Animation>().Stop();
		}

		public void StopParticleSystem()
		{
			// A playback speed of 0 freezes the particle system in place.
			GetComponent<ParticleSystem>().playbackSpeed = 0;
		}
	}
}
