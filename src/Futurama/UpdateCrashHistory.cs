using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Adds to the user's crash history whether the last session crashed, as the life cycle service
	/// found at start. The user keeps as many entries as the rate-us check needs.
	/// </summary>
	public class UpdateCrashHistory : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILifeCycleService lifeCycleService { get; set; }

		public override void Execute()
		{
			user.AddCrashHistoryEntry(lifeCycleService.hasCrashedDuringLastSession);
		}
	}
}
