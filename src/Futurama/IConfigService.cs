/*
 * FetchConfigs loads named JSON configs and GetConfig reads one by name. Flags report pending and
 * enforced updates, and a string gives the A/B test groups.
 */
namespace Alsanor.Futurama
{
    using Alsanor.Foundation.Json;
    using System.Collections.Generic;

    public interface IConfigService : IAsyncService
    {
        bool updatePending { get; set; }
        bool enforceUpdate { get; }
        string abTestGroups { get; }
        IDictionary<string, JSONNode> configs { get; }

        JSONNode GetConfig(string name);
        void FetchConfigs();
    }
} // Alsanor.Futurama namespace end
