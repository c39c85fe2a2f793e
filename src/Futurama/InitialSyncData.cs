using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Last sync init command of the app: the first sync with the network of the data loaded at
	/// start. The twitcher feed is read from disk and synced, the server commands are fetched, and
	/// the user and config syncs wait for the sign-in. The start does not wait for them.
	/// </summary>
	public class InitialSyncData : Command
	{
		/// <summary>
		/// Seconds the user and config syncs wait for the sign-in and the server's answer.
		/// </summary>
		private const float SYNC_TIMEOUT = 30f;

		[Inject]
		public SyncUserSignal syncUser { get; set; }

		[Inject]
		public SyncConfigSignal syncConfig { get; set; }

		[Inject]
		public ICommandBucketService commandBucketService { get; set; }

		[Inject]
		public ITwitcherFeedDataService twitcherFeedDataService { get; set; }

		public override void Execute()
		{
			twitcherFeedDataService.InitFeedDataAndSync();
			commandBucketService.Sync();

			syncUser.Dispatch(SYNC_TIMEOUT, () => {});
			syncConfig.Dispatch(SYNC_TIMEOUT, () => {});
		}
	}
}
