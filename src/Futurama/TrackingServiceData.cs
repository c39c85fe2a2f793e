/*
 * Holds the tracking counters persisted between launches: lifetime round and streak totals, the
 * last level played, per-level records keyed by level name, funnel progress, ids and spending. The
 * constructor gives a fresh file its starting values, including a new round id and the install
 * time.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class TrackingServiceData
	{
		public TrackingServiceData()
		{
			installDateTime = DateTime.UtcNow;
			lastLevelPlayed = 0;
			lastLevelPlayedName = string.Empty;
			roundsPlayed = 0;
			roundsWon = 0;
			roundsLost = 0;
			failStreak = 0;
			reducedFailStreak = 0;
			winStreak = 0;
			roundId = Guid.NewGuid().ToString("N");
			levelData = new Dictionary<string, LevelData>();
			// -1 lets the first funnel step, 1, pass the strictly increasing check.
			lastFunnelStep = -1;
			fbId = string.Empty;
			socialId = string.Empty;
            totalAmountSpent = 0f;
			lastWorldLevelPlayed = new WorldLevelPair();
			totalCollectionRewardsClaimed = 0;
			totalCollectionCompleted = 0;
		}
        
		public DateTime installDateTime { get; set; }
		public int lastLevelPlayed { get; set; }

		public WorldLevelPair lastWorldLevelPlayed { get; set; }

		public string lastLevelPlayedName { get; set; }

		public int roundsPlayed { get; set; }
		public int roundsWon { get; set; }
		public int roundsLost { get; set; }
		public int failStreak { get; set; }
		public int reducedFailStreak { get; set; }
		public int winStreak { get; set; }
		public string roundId { get; set; }
		public Dictionary<string, LevelData> levelData { get; set; }
		public int lastFunnelStep { get; set; }
		public string fbId { get; set; }
		public string socialId { get; set; }
        public float totalAmountSpent { get; set; }
        public int totalCollectionRewardsClaimed { get; set; }
		public int totalCollectionCompleted { get; set; }
		public DateTime lastPuchaseTime { get; set; }

		[JsonIgnore]
		public int age { get { return (int)((DateTime.UtcNow - installDateTime).TotalSeconds); } }

		/// <summary>
		/// Per-level counters; defeatsUntilWin and earlyQuitsUntilWin stop growing once roundsWon
		/// reaches 1.
		/// </summary>
		public class LevelData
		{
			public LevelData()
			{
			}

			public int roundsPlayed { get; set; }
			public int defeatsUntilWin { get; set; }
			public int earlyQuitsUntilWin { get; set; }
			public int roundsWon { get; set; }
		}
	}
}
