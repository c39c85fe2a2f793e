// Stand-in for the maker's SBS remote config client (Alsanor.Services.ConfigService): configs are read from the cache, else from the app's bundled configs; a fetch takes the configs a local folder serves in the config server's place.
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

        // The folder the config server stand-in serves, one file <id>.json a config (relative to the working directory unless rooted).
        public static string serverFolder { get; set; } = System.Environment.GetEnvironmentVariable("SBS_CONFIG_SERVER_FOLDER") ?? "../../configs";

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

        // Answers at once with what the served folder holds: Failed when there is no such folder,
        // a failed promise when a served config is no JSON, Rejected when the validator refuses {"config": {<id>: config, ...}}, Success (with the
        // cache written) when a served config differs from the cached one, else NotModified.
        public Promise<SbsConfigLoader.FetchResult> FetchAsync(Func<JSONNode, bool> validator)
        {
            var deferred = new Deferred<SbsConfigLoader.FetchResult>();
            if (!Directory.Exists(serverFolder))
            {
                deferred.Fulfill(SbsConfigLoader.FetchResult.Failed);
                return deferred.promise;
            }
            SBS.RecordResponse();
            var served = new Dictionary<string, string>();
            var config = new JSONObject();
            try
            {
                foreach (string file in Directory.GetFiles(serverFolder, "*.json"))
                {
                    string configId = Path.GetFileNameWithoutExtension(file);
                    served[configId] = File.ReadAllText(file);
                    config.Add(configId, JSON.Deserialize(served[configId]));
                }
            }
            catch (Exception e)
            {
                // An answer the client cannot read fails the promise, as the library's would.
                deferred.Fail(e);
                return deferred.promise;
            }
            var data = new JSONObject();
            data.Add("config", config);
            if (!validator(data))
            {
                deferred.Fulfill(SbsConfigLoader.FetchResult.Rejected);
                return deferred.promise;
            }
            bool modified = false;
            Directory.CreateDirectory(cacheFolder);
            foreach (var pair in served)
            {
                string path = Path.Combine(cacheFolder, pair.Key + ".json");
                if (!File.Exists(path) || File.ReadAllText(path) != pair.Value)
                {
                    File.WriteAllText(path, pair.Value);
                    modified = true;
                }
            }
            deferred.Fulfill(modified ? SbsConfigLoader.FetchResult.Success : SbsConfigLoader.FetchResult.NotModified);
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
