/*
 * Declares a tabbed sidebar view that reports tab switches, can be closed, and plays named
 * animation triggers.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ISidebarView : IWireableView
    {
		event Action<int> onSwitchTab;

		event Action onSwitchTabFinished;

		void Close();
		void SwitchTabTo( int tabIndex );

		void TriggerAnimation( string animationTrigger, float startDelay = 0.0f, Action callback = null );
	}
}
