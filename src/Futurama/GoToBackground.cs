using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs when the app goes to the background, where it may be killed: the user is written to
	/// disk and synced, as AwakeFromBackground syncs again on return, and the local notifications
	/// are scheduled for the time the player is away.
	/// </summary>
	public class GoToBackground : Command
	{
		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public SetNotificationsSignal setNotifications { get; set; }

		public override void Execute()
		{
			// false: not local only, so the save is also synced with the network.
			saveUser.Dispatch(false);
			setNotifications.Dispatch();
		}
	}
}
