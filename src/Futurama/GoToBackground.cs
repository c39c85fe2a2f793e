using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Runs when the app goes to the background, where it may be killed: the user is written to
	/// disk and synced, as AwakeFromBackground syncs again on return.
	/// </summary>
	public class GoToBackground : Command
	{
		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			// false: not local only, so the save is also synced with the network.
			saveUser.Dispatch(false);
		}
	}
}
