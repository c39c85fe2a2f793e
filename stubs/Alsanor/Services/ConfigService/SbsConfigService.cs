// Stand-in for the maker's SBS remote config client (Alsanor.Services.ConfigService): configs are read from the cache, else from the app's bundled configs; a fetch never reaches a server.
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Services.ConfigService.ABTesting;
using Promises;
using ABTestRequirementValidator = Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting.ABTestRequirementValidator;

namespace Alsanor.Services.ConfigService
{
    public static class SbsConfigLoader
    {
        public enum FetchResult
        {
            Success,
            NotModified,
            Rejected,
            Failed,
        }
    }

    public class SbsConfigService
    {
        // Cached configs are files <id>.json in this folder.
        private static string cacheFolder
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "sbs_configs"); }
        }

        // No A/B test is ever assigned without a server, so there is no requirement to check.
        public ISbsABTesting Init(string signingKey, Dictionary<string, ABTestRequirementValidator> requirementValidators)
        {
            return new NoABTesting();
        }

        // The cached config, else the one bundled with the app (Resources/Configuration/<id>), else null.
        public JSONNode GetConfig(string configId)
        {
            string path = Path.Combine(cacheFolder, configId + ".json");
            if (File.Exists(path))
            {
                return JSON.Deserialize(File.ReadAllText(path));
            }
            var bundled = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Configuration/" + configId);
            return bundled == null ? null : JSON.Deserialize(bundled.text);
        }

        public void ClearConfigsCache()
        {
            if (Directory.Exists(cacheFolder))
            {
                Directory.Delete(cacheFolder, true);
            }
        }

        // There is no server to fetch from: the fetch fails at once.
        public Promise<SbsConfigLoader.FetchResult> FetchAsync(Func<JSONNode, bool> validator)
        {
            var deferred = new Deferred<SbsConfigLoader.FetchResult>();
            deferred.Fulfill(SbsConfigLoader.FetchResult.Failed);
            return deferred.promise;
        }

        private class NoABTesting : ISbsABTesting
        {
            public string abTestGroups
            {
                get { return string.Empty; }
            }

            public string trackingData
            {
                get { return null; }
            }
        }
    }
}

namespace Alsanor.Services.ConfigService.ABTesting
{
    public interface ISbsABTesting
    {
        string abTestGroups { get; }

        string trackingData { get; }
    }
}

// The game names these through this namespace, which nests a second Alsanor.Services.ConfigService.ABTesting under Alsanor.CoreServices.Unity3D.
namespace Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting
{
    using global::Alsanor.Foundation.Json;

    public delegate bool ABTestRequirementValidator(ABTestRequirement requirement);

    public class ABTestRequirement
    {
        public ABTestRequirement(JSONNode value)
        {
            Value = value;
        }

        public JSONNode Value { get; private set; }
    }
}
