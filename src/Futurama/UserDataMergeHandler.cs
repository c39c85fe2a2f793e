/*
 * Resolves a conflict between local and server user data. HandleMerge deserializes both JSON
 * payloads, and MergeDictionaries builds a fresh object from seven fixed keys. Each key has its
 * own rule: per-entry maximum for nested score and star lists, the longer list for attempts, the
 * server value for the charge multiplier, and a union for progress markers. Collections and ship
 * data go through the User model types. The result is serialized and tagged with
 * UserDataService.FORMAT_VERSION.
 */
namespace Alsanor.Futurama
{
	using Alsanor.Services.Core.Data;
	using Alsanor.Foundation.Json;
	using Alsanor.Foundation.Json.Mutable;

    using System;
    using System.Collections.Generic;

    public class UserDataMergeHandler : IMergeHandler
	{
		public UserDataMergeHandler()
		{
		}

		public ISbsData HandleMerge(ISbsData myData, ISbsData serverData)
		{
            JSONNode localNode = JSON.Deserialize(myData.Data);
            JSONNode serverNode = JSON.Deserialize(serverData.Data);

            JSONNode mergeResult = MergeDictionaries(localNode, serverNode);
            // The merged payload is always tagged with the current format version, whatever the
            // versions of the two inputs.
            return new SbsRichData(JSON.Serialize(mergeResult), UserDataService.FORMAT_VERSION);
		}

        public JSONNode MergeDictionaries(JSONNode localDict, JSONNode serverDict)
		{
            // The merged object holds exactly the seven keys added below; nothing else from either
            // input is copied.
            JSONNode mergedSbsData = JSON.Factory.CreateObjectAsNode();

            mergedSbsData.Add("levelScores", this.MergeLevelScores(localDict, serverDict));
            mergedSbsData.Add("levelAttemptsHistory", this.MergeTriesAmount(localDict, serverDict));
            mergedSbsData.Add("companionChargeMultiplier", this.MergeCompanionChargeMultiplier(localDict, serverDict));
            mergedSbsData.Add("levelStars", MergeLevelStars(localDict, serverDict));
            mergedSbsData.Add("progressMarkers", MergeProgressMarkers(localDict, serverDict));
            mergedSbsData.Add("collections", MergeCollectionsData(localDict, serverDict));
            mergedSbsData.Add("ship", MergeShipData(localDict, serverDict));

            return mergedSbsData;
        }

        private float MergeCompanionChargeMultiplier(JSONNode localDict, JSONNode serverDict)
        {
            // The local value is ignored, and a server payload without the key yields 0.
            return  serverDict.GetFloat("companionChargeMultiplier", 0f);
        }

		private object MergeTriesAmount(JSONNode localDict, JSONNode serverDict)
		{
            JSONArray localCollection = localDict.GetCollection("levelAttemptsHistory");
            JSONArray serverCollection = serverDict.GetCollection("levelAttemptsHistory");

            var collectionWithMoreValues = serverCollection;
            // Takes the whole longer list rather than merging entries. On equal lengths the server
            // list wins; when both are missing the result is an empty list.
            if (serverCollection == null || (localCollection != null && localCollection.Count > serverCollection.Count))
            {
                collectionWithMoreValues = localCollection;
            }

            List<int> temp = new List<int>();
            if (collectionWithMoreValues != null)
            foreach(var value in collectionWithMoreValues)
            {
                temp.Add(value.AsInt());
            }

            return temp;
        }

		private List<List<int>> MergeLevelScores(JSONNode localDict, JSONNode serverDict)
        {
            JSONArray localCollection = localDict.GetCollection("levelScores");
            JSONArray serverCollection = serverDict.GetCollection("levelScores");

            // Level scores and level stars share the same rule: per world, per level, the higher
            // value.
            var mergedData = MergeWorldCollections(localCollection, serverCollection);

            return mergedData;
        }

		private List<List<int>> MergeLevelStars(JSONNode localDict, JSONNode serverDict)
		{
			JSONArray localCollection = localDict.GetCollection("levelStars");
			JSONArray serverCollection = serverDict.GetCollection("levelStars");

			var mergedData = MergeWorldCollections(localCollection, serverCollection);

			return mergedData;
		}

        /// <summary>
        /// Outer lists are worlds and inner lists are per-level ints. Example: local [[10,5],[7]]
        /// and server [[8,9,4]] give [[10,9,4],[7]]. World 0 takes the max where both sides have
        /// entries and the server tail beyond that; world 1 exists only locally and is copied.
        /// </summary>
        private List<List<int>> MergeWorldCollections(IList<JSONNode> localCollection, IList<JSONNode> serverCollection)
        {
            var result = new List<List<int>>();
            if (serverCollection != null && localCollection != null)
            {
                for (var worldIndex = 0; worldIndex < localCollection.Count
                     || worldIndex < serverCollection.Count; ++worldIndex)
                {
                    List<int> subresult;
                    if (worldIndex >= localCollection.Count)
                    {
                        subresult = MergeListOfNodes(JSON.Factory.CreateArray(), serverCollection[worldIndex].AsCollection());
                    }
                    else if (worldIndex >= serverCollection.Count)
                    {
                        subresult = MergeListOfNodes(localCollection[worldIndex].AsCollection(), JSON.Factory.CreateArray());
                    }
                    else
                    {
                        subresult = MergeListOfNodes(localCollection[worldIndex].AsCollection(), serverCollection[worldIndex].AsCollection());
                    }
                    result.Add(subresult);
                }
            }
            else
            {
                // When only one side has the key, its worlds pass through MergeListOfNodes against
                // an empty array, which converts each entry to int unchanged. When neither side
                // has it, the result is an empty list.
                var anyCollection = serverCollection ?? localCollection ;
                if (anyCollection != null)
                {
                    for (var worldIndex = 0; worldIndex < anyCollection.Count; ++worldIndex)
                    {
                        var subresult = MergeListOfNodes(anyCollection[worldIndex].AsCollection(), JSON.Factory.CreateArray());
                        result.Add(subresult);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The result length is the longer of the two inputs. Positions present on both sides take
        /// the larger int, and positions on one side only are copied.
        /// </summary>
        private List<int> MergeListOfNodes(IList<JSONNode> localCollection, IList<JSONNode> serverCollection)
        {
            var result = new List<int>();
            for (var i = 0;
                 i < localCollection.Count || i < serverCollection.Count;
                 ++i)
            {
                int value;
                if (i >= localCollection.Count)
                {
                    value = serverCollection[i].AsInt();
                }
                else if (i >= serverCollection.Count)
                {
                    value = localCollection[i].AsInt();
                }
                else
                { 
                    value = Math.Max(serverCollection[i].AsInt(), localCollection[i].AsInt());
                }
                result.Add(value);
            }
            return result;
        }

        List<string> MergeProgressMarkers(JSONNode localDict, JSONNode serverDict)
        {
            var result = new List<string>();
            if (localDict.HasKey("progressMarkers"))
            {
                var progressMarkers = localDict.GetCollection("progressMarkers");
                // Local markers come first in their own order, duplicates included; server markers
                // are appended only if not already present, giving a union.
                foreach (var marker in progressMarkers)
                {
                    result.Add(marker.AsString());
                }
            }
            if (serverDict.HasKey("progressMarkers"))
            {
                var progressMarkers = serverDict.GetCollection("progressMarkers");
                foreach (var marker in progressMarkers)
                {
                    var asString = marker.AsString();
                    if (result.Contains(asString) == false)
                    {
                        result.Add(asString);
                    }
                }
            }
            return result;
        }

        JSONNode MergeCollectionsData(JSONNode localDict, JSONNode serverDict)
        {
            User.CollectionsData localData = new User.CollectionsData();
            localData.Update(localDict.GetDictionary("collections"));

            User.CollectionsData serverData = new User.CollectionsData();
            serverData.Update(serverDict.GetDictionary("collections"));

            // If either side looks uninitialised, the other side is taken as the base. When both
            // are uninitialised, the local data is returned.
            User.CollectionsData mergedData = GetSingleInitialisedCollection(serverData, localData);

            if (mergedData == null)
            {
                // in case there are only rewards, just do not decrease the count
                // check card extra
                mergedData = GetCollectionWithMorePermanentRewards(serverData, localData);
            }

            if (mergedData == null)
            {
                // Last resort: more unlocked cards wins, and a tie keeps the local data.
                mergedData = serverData.unlockedCards.Count > localData.unlockedCards.Count ? serverData : localData;
            }

            // Whatever base was chosen, the pending cards come from the longer list, with ties
            // going to local.
            mergedData.cardsToClaim = serverData.cardsToClaim.Count > localData.cardsToClaim.Count ? serverData.cardsToClaim : localData.cardsToClaim;

            // The newer period wins, and its round count travels with it so the two stay
            // consistent; equal start times keep the local values.
            if (serverData.periodStart > localData.periodStart)
            {
                mergedData.periodStart = serverData.periodStart;
                mergedData.roundsPlayedInPeriod = serverData.roundsPlayedInPeriod;
            }
            else
            {
                mergedData.periodStart = localData.periodStart;
                mergedData.roundsPlayedInPeriod = localData.roundsPlayedInPeriod;
            }

            return mergedData.Export();
        }

        JSONNode MergeShipData(JSONNode localDict, JSONNode serverDict)
        {
            User.ShipData localData = new User.ShipData();
            localData.Update(localDict.GetDictionary("ship"));

            User.ShipData serverData = new User.ShipData();
            serverData.Update(serverDict.GetDictionary("ship"));

            User.ShipData mergedData = new User.ShipData();
            // A skin of 0 locally is treated as unset and replaced by the server's choice.
            mergedData.currentShipSkin = localData.currentShipSkin == 0 ? serverData.currentShipSkin : localData.currentShipSkin;
            // The longer unlocked list wins as a whole; ties keep the local list.
            mergedData.unlockedShipSkins = localData.unlockedShipSkins.Count < serverData.unlockedShipSkins.Count ? serverData.unlockedShipSkins : localData.unlockedShipSkins;

            return mergedData.Export();
        }

        User.CollectionsData GetSingleInitialisedCollection(User.CollectionsData serverData, User.CollectionsData localData)
        {
            // Returns null when both sides are initialised, so the caller moves on to the reward
            // comparison.
            if (!this.IsUninitialised(serverData) && !this.IsUninitialised(localData)) return null;

            return !this.IsUninitialised(serverData) ? serverData : localData;
        }

        User.CollectionsData GetCollectionWithMorePermanentRewards(User.CollectionsData serverData, User.CollectionsData localData)
        {
            int serverRewardCount = serverData.rewardExtraLives + serverData.rewardExtraCard;
            serverRewardCount += !serverData.hasRewardBarExtension ? 0 : 1;
            int localRewardCount = localData.rewardExtraLives + localData.rewardExtraCard;
            localRewardCount += !localData.hasRewardBarExtension ? 0 : 1;
            // Counts extra lives plus extra cards, plus one for a bar extension. A higher server
            // count returns server data, a higher local count returns local data, and equal counts
            // return null. Example: server 2+1+1=4 against local 3+0+0=3 picks server.
            return serverRewardCount <= localRewardCount ? localRewardCount <= serverRewardCount ? null : localData : serverData;
        }

        bool IsUninitialised(User.CollectionsData collectionData)
        {
            // Uninitialised means no period start, no cards to claim and no unlocked cards.
            return collectionData.periodStart == DateTime.MinValue && collectionData.cardsToClaim.Count == 0 && collectionData.unlockedCards.Count == 0;
        }
    }
}
