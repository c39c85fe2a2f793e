namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;
	/// <summary>
	/// signal to indicate that helpshift notification count has been updated.
	/// </summary>
	public class HelpshiftNotificationCountUpdatedSignal : Signal<int>
	{
	}
}
