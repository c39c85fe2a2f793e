// Stand-in for the maker's SBS key-value store client (Alsanor.Services.KeyValueStore): other players' buckets live on the server, so a read finds none.
using System.Collections.Generic;
using Promises;

namespace Alsanor.Services.KeyValueStore
{
    public class SbsKeyValueStoreFbData
    {
    }

    public class SbsKeyValueStore
    {
        // Answers at once with an empty list.
        public Promise<List<SbsKeyValueStoreFbData>> ReadFromBucketWithFacebookIdsAsync(string bucketName, List<string> facebookIds)
        {
            var deferred = new Deferred<List<SbsKeyValueStoreFbData>>();
            deferred.Fulfill(new List<SbsKeyValueStoreFbData>());
            return deferred.promise;
        }
    }
}
