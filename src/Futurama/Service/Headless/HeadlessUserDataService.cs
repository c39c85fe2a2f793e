/*
 * User data service with no storage or network: sync and write do nothing, and loading gives null.
 * Only data and state keep assigned values.
 */
using Alsanor.Foundation.Json;
using Alsanor.Futurama;
using Alsanor.Futurama.Service;

namespace Alsanor.Futurama.Service.Headless
{
    public class HeadlessUserDataService : IUserDataService
    {

        public HeadlessUserDataService() {}

        public void SynchronizeWithNetwork(JSONNode data, string etag = null) { }

        public string eTag { get { return null; } }

        /// <summary>
        /// Returns the service itself, so every caller that locks on dataLock locks the same
        /// object.
        /// </summary>
        public object dataLock { get { return this; } }

        public JSONNode LoadFromDisk() { return null; }

        public void WriteToDisk(JSONNode data) {}

        public JSONNode data { get; set; }

        public ServiceState state { get; set; }
    }
}
