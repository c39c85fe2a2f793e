using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Base for comic players. Until overridden, these defaults report no steps, zero duration and
	/// state None.
	/// </summary>
	public class ComicBaseController : MonoBehaviour
	{
		public enum ComicState
		{
			None = 0,
			Animating = 1,
			Idle = 2,
			IdleLooping = 3
		}

		/// <summary>
		/// The empty default handlers let these events be raised with no subscribers without a null
		/// check.
		/// </summary>
		public event Action<int> onNextStep = delegate {};
		public event Action onFinished = delegate {};
		public event Action onOutAnimation = delegate {};

		public virtual int stepCount {
			get { return 0; }
		}

		public virtual int stepIndex {
			get;
			protected set;
		}

		public virtual float duration {
			get { return 0.0f; }
		}

		// needs to be called when next step begins
		public void OnNextStep(int stepIndex)
		{
			onNextStep(stepIndex);
		}

		// needs to be called as soon as the animation is finished completly
		public virtual void OnFinished()
		{
			onFinished();
		}

		public virtual void OnOutAnimation()
		{
			onOutAnimation();
		}

		/*
			Your own reset logic on how to go back to 0 should be implemented in here
		*/
		public virtual void Reset()
		{
			
		}
			
		public virtual void StartNextStep()
		{

		}

		public virtual void StartPreviousStep()
		{
			
		}

		public virtual ComicState GetComicState()
		{
			return ComicState.None;
		}

		public virtual float GetStepProgress()
		{
			return 0;
		}
	}		
}
