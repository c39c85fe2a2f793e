namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	/// <summary>
	/// schedule a daily twitch
	/// </summary>
	public class ScheduleDailyTwitchSignal : Signal
	{
	}
}
