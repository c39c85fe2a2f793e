/*
 * Keeps the CDN settings parsed from a JSON node. The constructor starts the list, map and array
 * empty so readers never see null before the first Update. Update rebuilds every member from the
 * node, and a key that is missing leaves its collection empty.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The "cdn" config: which asset bundles ship with the app, the minimum bundle versions, what
    /// to sync and when the content-missing prompts show.
    /// </summary>
    public class CDNConfig : ICDNConfig
    {
        /// <summary>
        /// These are the JSON keys that Update reads, one for each property.
        /// </summary>
        private const string KEY_INCLUDED_ASSET_BUNDLES = "includedAssetBundles";
        private const string KEY_MIN_BUNDLE_VERSIONS = "minBundleVersions";
        private const string KEY_START_DELAY_SECONDS = "startDelaySeconds";
        private const string KEY_DIRECTORIES_TO_SYNC = "directoriesToSync";
        private const string KEY_SHOW_EARLY_DOWNLOAD_AT_GLOBAL_LEVEL = "showEarlyDownloadAtGlobalLevel";
        private const string KEY_SHOW_NEXT_WORLD_MISSING_FROM_LOCAL_LEVEL = "showNextWorldMissingFromLocalLevel";

        public CDNConfig()
        {
            includedAssetBundles = new List<string>();
            minBundleVersions = new Dictionary<string, int>();
            directoriesToSync = new string[0];
        }

        /// <summary>
        /// The setters are private. Update assigns new collections rather than changing the old
        /// ones, so a reference taken before an Update keeps the old contents.
        /// </summary>
        public List<string> includedAssetBundles { get; private set; }

        public Dictionary<string, int> minBundleVersions { get; private set; }

        public int startDelaySeconds { get; private set; }

        public string[] directoriesToSync { get; private set; }

        public int showEarlyDownloadAtGlobalLevel { get; private set; }

        public int showNextWorldMissingFromLocalLevel { get; private set; }

        /// <summary>
        /// Every value is replaced; a missing list or map leaves it empty.
        /// </summary>
        public void Update(JSONNode data)
        {
            // A new list is built instead of calling Clear, which leaves lists already handed out
            // unchanged.
            includedAssetBundles = new List<string>();
            var bundles = data.GetCollection(KEY_INCLUDED_ASSET_BUNDLES);
            if (bundles != null)
            {
                foreach (var node in bundles)
                {
                    includedAssetBundles.Add(node.AsString());
                }
            }

            minBundleVersions = new Dictionary<string, int>();
            var versions = data.GetDictionary(KEY_MIN_BUNDLE_VERSIONS);
            if (versions != null)
            {
                foreach (var pair in versions)
                {
                    // The indexer is used here, so a repeated key overwrites the earlier value
                    // instead of throwing.
                    minBundleVersions[pair.Key] = pair.Value.AsInt();
                }
            }

            startDelaySeconds = data.GetInt(KEY_START_DELAY_SECONDS);

            // The nodes are gathered into a list first and then copied to an array. For example,
            // ["a","b"] gives an array of length 2, and a missing key gives an empty array.
            var directories = new List<string>();
            var directoryNodes = data.GetCollection(KEY_DIRECTORIES_TO_SYNC);
            if (directoryNodes != null)
            {
                foreach (var node in directoryNodes)
                {
                    directories.Add(node.AsString());
                }
            }
            directoriesToSync = directories.ToArray();

            showEarlyDownloadAtGlobalLevel = data.GetInt(KEY_SHOW_EARLY_DOWNLOAD_AT_GLOBAL_LEVEL);
            showNextWorldMissingFromLocalLevel = data.GetInt(KEY_SHOW_NEXT_WORLD_MISSING_FROM_LOCAL_LEVEL);
        }
    }
}
