/*
 * Holds updateable CDN settings: bundles to include, minimum versions by bundle name, a start
 * delay in seconds, directories to sync, and two level values used for download prompts.
 */
using Alsanor.Foundation.Json;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface ICDNConfig : IUpdateable
    {
        List<string> includedAssetBundles { get; }
        Dictionary<string, int> minBundleVersions { get; }

        int startDelaySeconds { get; }

        string[] directoriesToSync { get; }

        int showEarlyDownloadAtGlobalLevel { get; }

        int showNextWorldMissingFromLocalLevel { get; }
    }
}
