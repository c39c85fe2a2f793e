using System;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core.Data;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the key-value store migrations. Each migration lifts stored data to its version;
    /// KeyValueStoreService runs those above the stored version in ascending order.
    /// </summary>
    public abstract class BaseMigration : IMigration
    {
        public int version { get; set; }

        /// <summary>
        /// Changes nothing itself; a migration whose step changed no key keeps this.
        /// </summary>
        public virtual void Migrate(ISbsData sbsData)
        {
            Log.InfoFormat("MIGRATION : MIGRATING {0} TO VERSION {1}", GetType().Name, version);
        }

        /// <summary>
        /// Parses the data, lets migrate change the parsed node, and writes it back. On any failure
        /// the data stays as it was and the error is logged.
        /// </summary>
        protected void TryMigrateAndCatchWithLogging(ISbsData sbsData, Action<JSONNode> migrate)
        {
            try
            {
                JSONNode data = JSON.Deserialize(sbsData.Data);
                migrate(data);
                sbsData.Data = JSON.Serialize(data);
            }
            catch (Exception e)
            {
                Log.InfoFormat("MIGRATION {0} : EXCEPTION = {1}", version, e);
                Log.ErrorFormat("MIGRATION {0} : FAILED TO MIGRATE DATA = {1}", version, sbsData.Data);
            }
        }
    }
}
