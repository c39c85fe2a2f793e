using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Services;
using Alsanor.Services.Core.Data;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Utilities;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Keeps one key-value bucket: a local file under Application.persistentDataPath holding the
    /// data with its format version, and the server's copy, reached through SBS. Stored data older
    /// than formatVersion is lifted by the migrations above its version, in ascending order, when
    /// it is loaded.
    /// </summary>
    public abstract class KeyValueStoreService : MonoBehaviour, IKeyValueStore
    {
        private const string VERSION_KEY = "version";
        private const string DATA_KEY = "data";

        protected abstract string bucketName { get; }
        protected abstract string fileName { get; }
        protected abstract IMergeHandler mergeHandler { get; }
        protected abstract int formatVersion { get; }

        protected List<BaseMigration> _migrations;

        private readonly object _dataLock = new object();

        public JSONNode data { get; private set; }

        public string eTag { get; private set; }

        public object dataLock
        {
            get { return _dataLock; }
        }

        public ServiceState state { get; set; }

        private string filePath
        {
            get { return Path.Combine(Application.persistentDataPath, fileName); }
        }

        private void Awake()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            state = ServiceState.Idle;
            _migrations = new List<BaseMigration>();
        }

        /// <summary>
        /// Null when there is no file. Data stored in an older format is migrated and written
        /// back in the current one.
        /// </summary>
        public JSONNode LoadFromDisk()
        {
            if (!RetryIO.Exists(filePath))
            {
                return null;
            }

            JSONNode stored = JSON.Deserialize(RetryIO.ReadAllText(filePath));
            JSONNode loaded = stored.GetNode(DATA_KEY);
            int version = stored.GetInt(VERSION_KEY, 1);

            if (version < formatVersion)
            {
                Log.InfoFormat("KEY VALUE STORE {0} : MIGRATING FROM VERSION {1} TO {2}", bucketName, version, formatVersion);
                ISbsData sbsData = new SbsRichData(JSON.Serialize(loaded), version);
                foreach (BaseMigration migration in _migrations.OrderBy(m => m.version))
                {
                    if (migration.version > version)
                    {
                        migration.Migrate(sbsData);
                    }
                }
                loaded = JSON.Deserialize(sbsData.Data);
                WriteToDisk(loaded);
            }

            lock (_dataLock)
            {
                data = loaded;
            }
            return loaded;
        }

        public void WriteToDisk(JSONNode newData)
        {
            JSONNode stored = JSON.Factory.CreateObjectAsNode();
            stored.Add(VERSION_KEY, formatVersion);
            stored.Add(DATA_KEY, newData);
            RetryIO.WriteAllText(filePath, JSON.Serialize(stored));

            lock (_dataLock)
            {
                data = newData;
            }
        }

        /// <summary>
        /// Sends data with the etag (the last one received when etag is null) and waits for the
        /// server in WaitingForServer. Does nothing while an earlier sync is still waiting.
        /// </summary>
        public void SynchronizeWithNetwork(JSONNode newData, string etag = null)
        {
            if (state == ServiceState.WaitingForServer)
            {
                return;
            }

            state = ServiceState.WaitingForServer;
            ISbsData sbsData = new SbsRichData(JSON.Serialize(newData), formatVersion);
            IMergeHandler merger = mergeHandler;

            SBS.KeyValueStore.SyncAsync(bucketName, sbsData, etag ?? eTag, merger.HandleMerge).QueueOnMainThread(
                result => {
                    if (result.data != null)
                    {
                        Log.InfoFormat("KEY VALUE STORE {0} : NEW DATA FROM SERVER", bucketName);
                        UpdateComplete(JSON.Deserialize(result.data.Data), result.eTag, ServiceState.NewDataAvailable);
                    }
                    else
                    {
                        UpdateComplete(newData, result.eTag, ServiceState.NewETagAvailable);
                    }
                },
                error => {
                    Log.InfoFormat("KEY VALUE STORE {0} : SYNC FAILED {1}", bucketName, error.Message);
                    state = ServiceState.Idle;
                });
        }

        /// <summary>
        /// Takes the server's answer. The state changes only if nobody has handled the answer
        /// already and set it back to Idle.
        /// </summary>
        protected virtual void UpdateComplete(JSONNode newData, string newETag, ServiceState newState)
        {
            lock (_dataLock)
            {
                if (newState == ServiceState.NewDataAvailable)
                {
                    data = newData;
                }
                eTag = newETag;
                if (state == ServiceState.WaitingForServer)
                {
                    state = newState;
                }
            }
        }
    }
}
