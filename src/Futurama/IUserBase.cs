/*
 * Declares the progress shared by user types: highest world and level, per-level scores, attempt
 * history, and checks for scores and unlocks.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public interface IUserBase
	{
		int highestWorldIndex { get; }
		int highestLevelIndex { get; }
		WorldLevelPair highestWorldLevel { get; }
		/// <summary>
		/// Nested lists that match the world and level index pair taken by SetScore and GetScore.
		/// </summary>
		List<List<int>> levelScores { get; }
        List<int> levelAttemptsHistory { get; }
        float companionChargeMultiplier { get; set; }
        bool hasPlayed { get; }

		bool SetScore( int worldIndex, int levelIndex, int score );
		int GetScore( int worldIndex, int levelIndex );
		bool HasScore( int worldIndex, int levelIndex );

		/// <summary>
		/// The argument limits how many history entries go into the average.
		/// </summary>
		float GetAverageLevelAttempts( int numberOfEntriesUsed );

		bool GetWorldLevelIsUnlocked( WorldLevelPair worldLevel );
		JSONNode UpdateNetwork( JSONNode data );
	}
}
