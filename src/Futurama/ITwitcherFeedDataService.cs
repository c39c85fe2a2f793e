/*
 * An async key-value store that holds a user feed, which it initialises, saves and syncs.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public interface ITwitcherFeedDataService : IAsyncService, IKeyValueStore
	{
		ITwitcherUserFeed feed { set; }
		void InitFeedDataAndSync();
		void SaveAndSync();
	}
}
