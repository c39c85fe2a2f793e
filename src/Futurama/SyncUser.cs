/*
 * Syncs user data. The first authenticated tick saves the user; once the user data service stops
 * waiting for the server, a refresh runs and its returned flag tells Finish whether the app UI
 * needs updating.
 */
namespace Alsanor.Futurama
{
	public class SyncUser : SyncBase
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public IUserDataService userDataService { get; set; }

		[Inject]
		public RefreshUserSignal refreshUser { get; set; }

		protected override string _syncType { get { return "USER"; } }

		protected override void TriggerSync()
		{
			saveUser.Dispatch(false);
			_syncTriggered = true;
		}

		protected override void ReadData()
		{
			refreshUser.Dispatch(new ReturnValue<bool>());
		}

		protected override void UpdateOnAuthenticated()
		{
			if(!_syncTriggered)
			{
				TriggerSync();
			}
			else if(userDataService.state != ServiceState.WaitingForServer)
			{
				ReturnValue<bool> change = new ReturnValue<bool>();
				refreshUser.Dispatch(change);

				Finish(change.value);
			}
		}

	}
}
