/*
 * Per-user level progress is kept as nested lists of scores, one list per world, plus a history of
 * attempt counts and a companion charge multiplier. The number of worlds and the length of the
 * last world's list define the highest world and level reached. That progress decides which levels
 * are unlocked. UpdateNetwork merges exported local data with incoming data and rebuilds these
 * lists from the merged result. ExportToNetwork writes the lists under the same keys that
 * UpdateNetwork reads.
 */
namespace Alsanor.Solvovio
{
	using System;
	using System.Collections.Generic;
	using Json=Alsanor.Foundation.Json;
	using Alsanor.Foundation.Json.Mutable;
	using Newtonsoft.Json;
	
	// purposefully using old common names for data that is synced to the network 
	// to ensure compatibility
	public class UserBase : IUserBase
	{
		public const int NO_LEVEL_PLAYED_INDEX = -1;

		public const string KEY_LEVEL_SCORES = "levelScores";
		public const string KEY_LEVEL_ATTEMPTS_HISTORY = "levelAttemptsHistory";
		public const string KEY_COMPANION_CHARGE_MULTIPLIER = "companionChargeMultiplier";

		/// <summary>
		/// Cache behind highestWorldLevel. It is replaced only when the highest indices change.
		/// </summary>
		public WorldLevelPair _highestWorldLevel;

		public UserBase()
		{
			Reset();
		}

		/// <summary>
		/// This is the last world with a scores list, or 0 when no scores exist.
		/// </summary>
		public int highestWorldIndex => Math.Max(levelScores.Count - 1, 0);

		/// <summary>
		/// For example, levelScores [[10,20,30],[5]] gives world 1 and level 0. An empty list gives
		/// NO_LEVEL_PLAYED_INDEX, which is -1.
		/// </summary>
		public int highestLevelIndex => levelScores.Count > 0 ? levelScores[highestWorldIndex].Count - 1 : NO_LEVEL_PLAYED_INDEX;

		public WorldLevelPair highestWorldLevel
		{
			get
			{
				// The same instance is returned while progress is unchanged, so callers can
				// compare by reference.
				if(_highestWorldLevel == null || _highestWorldLevel.world != highestWorldIndex || _highestWorldLevel.level != highestLevelIndex)
				{
					_highestWorldLevel = new WorldLevelPair() {world = highestWorldIndex, level = highestLevelIndex};
				}

				return _highestWorldLevel;
			}
		}

		public bool isMaxLevelNew { get; set; }
		public List<List<int>> levelScores { get; set; }
		public List<int> levelAttemptsHistory { get; set; }
		public float companionChargeMultiplier { get; set; }

		public bool hasPlayed => levelScores.Count > 0;

		protected void Reset()
		{
			levelScores = new List<List<int>>();
			// The attempts history starts with a single 0 entry.
			levelAttemptsHistory = new List<int>(){0};
			companionChargeMultiplier = 1f;
		}

		/// <summary>
		/// Missing world and level slots are filled with zeros first. The score is stored only if
		/// it is strictly higher, and the return value reports that. A zero score on a new level
		/// returns false but still creates the slot, which raises the highest level.
		/// </summary>
		public bool SetScore(int worldIndex, int levelIndex, int score)
		{
			EnsureScoreEntry(worldIndex, levelIndex);
			int oldScore = GetScore(worldIndex, levelIndex);
			bool highscore = oldScore < score;
			if (highscore)
			{
				levelScores[worldIndex][levelIndex] = score;
			}
			return highscore;
		}

		public int GetScore(int worldIndex, int levelIndex)
		{
			int score;
			// Indices past the stored lists give 0 instead of throwing.
			if (worldIndex < levelScores.Count && levelIndex < levelScores[worldIndex].Count)
			{
				score = levelScores[worldIndex][levelIndex];
			}
			else
			{
				score = 0;
			}
			return score;
		}

		public bool HasScore(int worldIndex, int levelIndex)
		{
			// A stored 0 counts as no score, the same as a missing slot.
			var hasScore = worldIndex < levelScores.Count &&
			               levelIndex < levelScores[worldIndex].Count &&
			               levelScores[worldIndex][levelIndex] > 0;
			return hasScore;
		}

		public float GetAverageLevelAttempts(int numberOfEntriesUsed)
		{
			var result = 0f;
			var num = 0f;
			var total = 0f;

			// The last history entry is left out, and up to numberOfEntriesUsed entries before it
			// are averaged. For example, history [2,4,6,1] with 2 gives begin 1, so (4+6)/2 = 5.
			// With fewer than two entries the result is 0.
			var begin = Math.Max(levelAttemptsHistory.Count - 1 - numberOfEntriesUsed, 0); 

			for (var i = begin; i < levelAttemptsHistory.Count - 1; i++)
			{
				total += levelAttemptsHistory[i];
				num += 1;
			}
			if (num > 0)
			{
				result = total / num;
			}
			return result;
		}
		
		void EnsureScoreEntry(int worldIndex, int levelIndex, int defaultValue = 0)
		{
				EnsureWorldEntry(worldIndex, levelScores);
				EnsureLevelEntry(levelIndex, levelScores[worldIndex], defaultValue);
		}

		protected void EnsureWorldEntry(int worldIndex, List<List<int>> list)
		{
				while (list.Count < worldIndex + 1)
				{
						list.Add(new List<int>());
				}
		}

		protected void EnsureLevelEntry(int levelIndex, List<int> list, int defaultValue)
		{
			while (list.Count < levelIndex + 1)
			{
				// This flag is set whenever a level slot is appended and is not cleared in this
				// class.
				isMaxLevelNew = true;
				list.Add(defaultValue); 
			}
		} 
						
		public bool GetWorldLevelIsUnlocked(WorldLevelPair worldLevel)
		{
			var levelIsUnlocked = IsCurrentOrHigherLevel(worldLevel) || IsFirstLevelOfNextWorld(worldLevel);
			return levelIsUnlocked;
		}

		private bool IsCurrentOrHigherLevel(WorldLevelPair worldLevel)
		{
			// A level is open if it lies in an earlier world, or in the highest world up to one
			// past the highest level. With highest (0,4), level (0,5) is open.
			return highestWorldIndex > worldLevel.world ||
			       (highestWorldIndex == worldLevel.world && highestLevelIndex + 1 >= worldLevel.level);
		}

		private bool IsFirstLevelOfNextWorld(WorldLevelPair worldLevel)
		{
			var previousWorldIndex = worldLevel.world - 1;
			// Level 0 of the next world opens only when the highest level is the last level of the
			// previous world, as counted by LevelDataProvider.
			return worldLevel.world == highestWorldIndex + 1 &&
			       LevelDataProvider.LevelCountForWorld(previousWorldIndex) - 1 == highestLevelIndex 
			       && worldLevel.level == 0;
		}

		public virtual Json.JSONNode UpdateNetwork(Json.JSONNode data)
		{
			// Local state is exported first so the merge handler can reconcile it with the
			// incoming data. The merged node, not the raw input, then replaces the in-memory lists
			// and is returned.
			var localData = ExportToNetwork();
			data = MergeData(localData, data);

			var scores = data.GetCollection(KEY_LEVEL_SCORES);

			levelScores.Clear();

			int currentWorldIndex = -1;

			foreach (Json.JSONNode scoresByWorld in scores)
			{
				levelScores.Add(new List<int>());
				currentWorldIndex++;

				foreach (Json.JSONNode score in scoresByWorld.AsCollection())
				{
					int scoreValue = score.AsInt();
					levelScores[currentWorldIndex].Add(scoreValue);
				}
			}

			var attempts = data.GetCollection(KEY_LEVEL_ATTEMPTS_HISTORY);
			levelAttemptsHistory.Clear();
			foreach (Json.JSONNode entry in attempts)
			{
				levelAttemptsHistory.Add(entry.AsInt());
			}

			// The current multiplier is kept when the merged data has no value for it.
			companionChargeMultiplier = data.GetFloat(KEY_COMPANION_CHARGE_MULTIPLIER, companionChargeMultiplier);
			return data;
		}

		private Json.JSONNode MergeData(Json.JSONNode localData, Json.JSONNode data)
		{
			var mergeHandler = new UserDataMergeHandler();
			return mergeHandler.MergeDictionaries(localData, data);
		}

		public virtual Json.JSONNode ExportToNetwork()
		{
			var node = Json.JSON.Factory.CreateObjectAsNode();
			node.Add(KEY_LEVEL_SCORES, levelScores);
			node.Add(KEY_LEVEL_ATTEMPTS_HISTORY, levelAttemptsHistory);
			node.Add(KEY_COMPANION_CHARGE_MULTIPLIER, companionChargeMultiplier);
			return node;
		}
		
	}
}
