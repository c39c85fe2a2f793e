/*
 * Shows a twitch notification for a set duration and reports when it completes or is tapped.
 */
using Alsanor.Strange.Mediators;
using System;


namespace Alsanor.Futurama
{
	public interface ITwitcherNotificationView : IMediatableView
	{
		event Action onShowCompleted;
		event Action onTapped;
		void Show( TwitchViewData itemData, float showDuration );
		void Hide();

	}
}
