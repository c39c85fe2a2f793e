/*
 * Syncs CDN directories. Init takes the starting enabled state, an initial delay and the directory
 * list. The two counts and IsSynced report progress. Other calls set a world's priority and clean
 * up downloads against a minimum-version map.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface ICDNContentService
    {
        bool isEnabled { get; set; }
        int directoriesCount { get; }
        int syncedDirectoriesCount { get; }

        bool IsSynced();

        void CleanupDownloadedAssets(Dictionary<string, int> minBundleVersions);

        void Init(bool beginEnabled, float initialDelay, string[] directoriesToSync);
        void SetPriorityToWorld(int worldIndex);
    }
} //end namespace
