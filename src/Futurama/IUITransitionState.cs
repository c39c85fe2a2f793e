/*
 * Counts views in transition through register and unregister calls and records a transition
 * duration.
 */
using System;

namespace Alsanor.Futurama
{
	public interface IUITransitionState
	{
		Boolean transitionsActive { get;}
		Int32 amountViewsInTransition { get; }
		Single transitionDuration { get; }
		void RegisterTransition();
		void UnregisterTransition();

		void RegisterTransitionDuration( float duration );
	}
}
