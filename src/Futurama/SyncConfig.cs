/*
 * Syncs remote configs. The first authenticated tick fetches them; once the config service stops
 * waiting for the server, the command finishes, rereading configs only when an update is pending.
 */
namespace Alsanor.Futurama
{
	public class SyncConfig : SyncBase
	{
		[Inject]
		public RefreshFromConfigSignal refreshFromConfig { get; set; }

		protected override string _syncType { get { return "CONFIG"; } }

		protected override void TriggerSync()
		{
			configService.FetchConfigs();
			_syncTriggered = true;
		}

		protected override void ReadData()
		{
			refreshFromConfig.Dispatch();
		}

		protected override void UpdateOnAuthenticated()
		{
			if(!_syncTriggered)
			{
				TriggerSync();
			}
			else if(configService.state != ServiceState.WaitingForServer)
			{
				bool updated = false;

				if(configService.updatePending)
				{
					ReadData();
					updated = true;
				}

				Finish(updated);
			}
		}
	}
}
