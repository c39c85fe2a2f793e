using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs when the app has finished starting: records the session's start time and, as a return
	/// from background does, adds the daily twitches due since the last session and handles the
	/// deep link the app was opened with.
	/// </summary>
	public class InitSession : Command
	{
		[Inject]
		public ITimeTicker timeTicker { get; set; }

		[Inject]
		public ScheduleDailyTwitchSignal scheduleDailyTwitch { get; set; }

		[Inject]
		public HandleDeepLinkSignal handleDeepLink { get; set; }

		public override void Execute()
		{
			timeTicker.startTime = ThreadSafe.Time.EpochTime();

			scheduleDailyTwitch.Dispatch();
			handleDeepLink.Dispatch();
		}
	}
}
