/*
 * Plays a Spine comic in steps, using animations named with two digits ("00", "01"), an optional
 * "NN_loop" queued after each step and an optional "NN_out" after the last step. Each PlayStep
 * plays stepIndex and then increments it. StartNextStep either finishes a running step at once or
 * plays the next one. Spine events are matched to clips from the ComicAudioBundleV1 on the same
 * object. An optional "start:" or "stop:" prefix controls looped sounds. Awake needs an object
 * tagged Services that has an AudioService.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ComicSpineAnimationController : ComicBaseController
	{
		private const string ANIMATION_LOOP = "loop";

		private SkeletonAnimation _animation;
		private MeshRenderer _meshRenderer;
		private Dictionary<string, ComicAudioItem> _audioItems;
		private AudioService _audioService;

		private bool _animationRunning;

		public override int stepCount {
			get {
				// One more than the highest animation name that parses as an integer: "00", "01"
				// and "03" give 4, while "01_loop" does not parse; with none at all the result is
				// 1.
				int largestIndex = 0;
				foreach(Spine.Animation animation in _animation.state.Data.skeletonData.animations)
				{
					int animIndex = 0;
					if (Int32.TryParse(animation.name, out animIndex))
					{
						if (animIndex > largestIndex)
							largestIndex = animIndex;
					}
				}
				return largestIndex + 1;
			}
		}

		public override float duration {
			get {
				// Sums every animation, including the loop and out animations.
				float duration = 0.0f;
				foreach (Spine.Animation animation in _animation.state.Data.skeletonData.animations) {
					duration += animation.duration;
				}

				return duration;
			}
		}

		public override float GetStepProgress () {
			float progress = 1.0f;
			if(_animation.state.GetCurrent(0) != null) {
				// Fraction of the current track played so far; it is 1 when track 0 is empty.
				progress = _animation.state.GetCurrent(0).Time / _animation.state.GetCurrent(0).EndTime;
			}
			return progress;
		}

		private void Awake()
		{
			_meshRenderer = GetComponent<MeshRenderer>();
			// Stays hidden until the first PlayStep.
			_meshRenderer.enabled = false;

			_animation = GetComponent<SkeletonAnimation>();
			_animation.state.Event += OnEvent;

			_audioItems = new Dictionary<string, ComicAudioItem>();
			var comicAudioBundle = GetComponent<ComicAudioBundleV1>();
			if(comicAudioBundle != null)
			{
				foreach(ComicAudioItem item in comicAudioBundle.comicAudioItems)
				{
					// If two items share an event name, the later one wins.
					_audioItems[item.eventName] = item;
				}
			}

			{
				GameObject go = GameObject.FindGameObjectWithTag("Services");
				_audioService = go.GetComponent<AudioService>();
			}
		}

		private void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			ComicAudioItem item;
			string eventIdentifier = e.Data.name;
			int separatorIndex = eventIdentifier.IndexOf(':');
			// "Start:hum" gives command "start" and key "hum"; "beep" gives an empty command and
			// key "beep". Only the command is lowercased.
			string command = (separatorIndex <= -1) ? string.Empty : eventIdentifier.Substring(0, separatorIndex).ToLower();
			string eventKey = (separatorIndex <= -1) ? eventIdentifier : eventIdentifier.Substring(separatorIndex + 1);
			// Events that have no matching item are ignored.
			if(_audioItems.TryGetValue(eventKey, out item))
			{
				switch (command)
				{
					case "start":
						_audioService.audioPlaybackService.StartLoopedSound(item.clip, item.volume / 100);
						break;
					case "stop":
						_audioService.audioPlaybackService.StopLoopedSound(item.clip, 1.0f);
						break;
					default:
						if (command != string.Empty)
						{
							Log.Warning(string.Format("COMIC: INVALID AUDIO COMMAND: {0}", eventIdentifier));
						}
						// One-shot sounds play only while a step runs normally, so events passed
						// when a step is skipped stay silent while start and stop still apply.
						if (_animationRunning)
						{
							_audioService.audioPlaybackService.PlaySound(item.clip, item.volume / 100);
						}
						break;
				}
			}
		}

		public override void StartNextStep()
		{
			ComicState comicState = GetComicState();

			if(comicState == ComicState.Animating) {
				_animationRunning = false;

				// Jumping to the end time finishes the current step without advancing stepIndex.
				_animation.state.GetCurrent(0).Time = _animation.state.GetCurrent(0).EndTime;
			}
			else {
				PlayStep();
			}
		}

		public void PlayStep()
		{
			_animationRunning = true;
			_meshRenderer.enabled = true;
			// "d2" turns 3 into "03", which must match the animation names.
			string stepIndexAsString = stepIndex.ToString("d2");
			string animationKey = stepIndexAsString;
			Spine.Animation animation = _animation.state.Data.skeletonData.FindAnimation(animationKey);
			// A mix of zero means steps switch with no crossfade.
			_animation.state.Data.DefaultMix = 0.0f;
			if (animation != null)
			{
				OnNextStep(stepIndex);
				_animation.state.SetAnimation(0, animationKey, false);
				animationKey = string.Format("{0:d2}_loop", stepIndex);
				animation = _animation.state.Data.skeletonData.FindAnimation(animationKey);
				if (animation != null)
					_animation.state.AddAnimation(0, animationKey, true, 0f);
				
				stepIndex++;
			}
			else
			{
				// Uses the previous index: after step "04" is played, stepIndex is 5, so this
				// looks for "04_out".
				animationKey = string.Format("{0:d2}_out", stepIndex - 1);
				animation = _animation.state.Data.skeletonData.FindAnimation(animationKey);

				stepIndex++;
				if (animation != null)
				{
					OnOutAnimation();
					_animation.state.SetAnimation(0, animationKey, false);
					// Subscribed for a single completion; OnOutAnimComplete removes it again.
					_animation.state.Complete += OnOutAnimComplete;
				}
				else
				{
					OnFinished();
				}
			}
		}

		public override void OnFinished() {
			base.OnFinished();
			// Looped sounds are stopped with an argument of 0.5 after listeners have been told.
			_audioService.audioPlaybackService.StopAllLoopedSounds(0.5f);
		}

		public override void StartPreviousStep ()
		{
			// Subtracts 2 because stepIndex already points past the step just played: after "03"
			// it is 4, so "02" is replayed. Clamped at 0.
			stepIndex -= 2;
			stepIndex = Math.Max(stepIndex, 0);
			PlayStep();
		}

		void OnOutAnimComplete(Spine.AnimationState state, int trackIndex, int loopCount)
		{
			_animation.state.Complete -= OnOutAnimComplete;
			OnFinished();
		}

		public override ComicBaseController.ComicState GetComicState() {
			ComicState state = ComicState.Animating;
			Spine.TrackEntry track = _animation.state.GetCurrent(0);
			if(track == null) {
				state = ComicState.Idle;
			} else if(track.ToString().EndsWith(ANIMATION_LOOP)) {
				state = ComicState.IdleLooping;
			}
			return state;
		}

		public override void Reset() {
			_audioService.audioPlaybackService.StopAllLoopedSounds(0.5f);
			// Restarts at step 0 at once, after stopping any looped sounds.
			stepIndex = 0;
			PlayStep();
		}
	}		
}
