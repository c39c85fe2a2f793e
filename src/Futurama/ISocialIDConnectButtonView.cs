/*
 * Declares a login button view; its text and its active and visible states are set from outside,
 * and it reports clicks.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface ISocialIDConnectButtonView : IMediatableView
	{
		string loginButtonText { set; }
		bool isActive { set; }
		bool isVisible { set; }
		bool canLogout { get; }

		event Action onClick;
	}
}
