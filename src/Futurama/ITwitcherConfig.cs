/*
 * Holds twitch definitions keyed by integer id, along with progress and daily lists reloaded from
 * JSON. It finds the next daily twitch, or chain of them, after a given id for the user's highest
 * world-level.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public interface ITwitcherConfig
	{
		Dictionary<int, TwitchBase> twitches { get;}
		List<ProgressTwitch> progressTwitches { get; }
		List<DailyTwitch> dailyTwitches { get; }

		void Update( JSONNode data );
		DailyTwitch GetNextDailyTwitchIfAvailable( int lastDailyTwitchId, WorldLevelPair userHighestWorldLevel );
		List<DailyTwitch> GetNextDailyTwitchChainIfAvailable( int lastDailyTwitchId, WorldLevelPair userHighestWorldLevel );
	}
}
