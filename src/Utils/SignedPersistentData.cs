/*
 * Keeps one object of type T in memory and saves or restores it as JSON at a fixed path, through
 * SbsSignedStorage over SbsFileStorage created with HASHING_KEY. Load leaves the current data in
 * place when the file is missing or any step fails, and Write logs failures instead of throwing.
 * Reset only replaces the in-memory object; nothing is written until Write is called.
 */
using System;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;

namespace Alsanor.Utils
{
    public class SignedPersistentData<T> where T : class, new()
    {
        private const string HASHING_KEY = "HASHING_KEY_PLACEHOLDER";

        private T _data;

        public T data
        {
            get
            {
                // Returns the live object, so any changes made to it are what the next Write
                // saves.
                return _data;
            }
        }

        private string _path;
        private Services.Core.Storage.SbsSignedStorage _storage;

        public SignedPersistentData(string path)
        {
            _path = path;
            _data = new T();
            _storage = new Services.Core.Storage.SbsSignedStorage(new Services.Core.Storage.SbsFileStorage(), HASHING_KEY);
        }

        public SignedPersistentData(string path, T data)
        {
            _path = path;
            _data = data;
            _storage = new Services.Core.Storage.SbsSignedStorage(new Services.Core.Storage.SbsFileStorage(), HASHING_KEY);
        }

        public void Load()
        {
            // Only the presence of the file at the path is checked here.
            if (!File.Exists(_path))
            {
                return;
            }
            try
            {
                string data = _storage.Load(_path).Data;
                _data = Alsanor.Foundation.Json.JSON.Deserialize<T>(data);
            }
            catch (Exception e)
            {
                // On failure the warning is logged and the previous data is kept.
                Log.Warning("Failed to load persistent data path " + _path, e.Message);
            }
        }

        public void Write()
        {
			try 
			{
				string json = Alsanor.Foundation.Json.JSON.Serialize(_data);
				_storage.Save(_path, json);
			}
			catch (Exception e)
			{
				Log.Warning("Failed to save persistent data path " + _path,e.Message);
			}
        }


        public void Reset()
        {
            _data = new T();
        }
    }
}
