namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// signal to set the badgenumber for different notifications
	/// </summary>
	public class SetNotificationsSignal : Signal
	{
		
	}
}
