// Stand-in for the maker's SBS key-value store client (Alsanor.Services.KeyValueStore): the player's own buckets (one player per install, i.e. per data folder) are kept by a local stand-in of the server, in memory; other players' buckets live on the server, so a read finds none.
using System;
using System.Collections.Generic;
using Alsanor.Services.Core.Data;
using Promises;

namespace Alsanor.Services.KeyValueStore
{
    public class SbsKeyValueStoreFbData
    {
    }

    // What the server answered to a sync: the etag it now holds, and its data when that differs
    // from what was sent (null when it took the sent data as it was).
    public class SbsKeyValueStoreSyncResult
    {
        public ISbsData data;
        public string eTag;
    }

    public class SbsKeyValueStore
    {
        private class Bucket
        {
            public string data;
            public string eTag;
        }

        private readonly Dictionary<string, Bucket> _buckets = new Dictionary<string, Bucket>();
        private int _lastETag;

        // Answers at once, as the server would: an empty bucket or a matching etag takes the sent
        // data; otherwise the two copies are merged with merge(sent, server) and the merge is
        // kept and sent back. Either way the bucket gets a new etag.
        public Promise<SbsKeyValueStoreSyncResult> SyncAsync(string bucketName, ISbsData data, string eTag,
            Func<ISbsData, ISbsData, ISbsData> merge)
        {
            var result = new SbsKeyValueStoreSyncResult();
            // Each install (its data folder) is its own player on the server.
            string key = UnityEngine.Application.persistentDataPath + "/" + bucketName;
            Bucket bucket;
            if (!_buckets.TryGetValue(key, out bucket))
            {
                bucket = new Bucket();
                _buckets[key] = bucket;
            }
            if (bucket.eTag == null || bucket.eTag == eTag)
            {
                bucket.data = data.Data;
            }
            else
            {
                result.data = merge(data, new SbsRichData(bucket.data));
                bucket.data = result.data.Data;
            }
            _lastETag++;
            SBS.RecordResponse();
            bucket.eTag = "etag-" + _lastETag;
            result.eTag = bucket.eTag;

            var deferred = new Deferred<SbsKeyValueStoreSyncResult>();
            deferred.Fulfill(result);
            return deferred.promise;
        }

        // Answers at once with an empty list.
        public Promise<List<SbsKeyValueStoreFbData>> ReadFromBucketWithFacebookIdsAsync(string bucketName, List<string> facebookIds)
        {
            SBS.RecordResponse();
            var deferred = new Deferred<List<SbsKeyValueStoreFbData>>();
            deferred.Fulfill(new List<SbsKeyValueStoreFbData>());
            return deferred.promise;
        }
    }
}
