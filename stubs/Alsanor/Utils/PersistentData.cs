// Stand-in for Alsanor.Utils.PersistentData<T> (the maker's utilities): one object kept as a JSON file.
using System;
using System.IO;
using Alsanor.Foundation.Json;

namespace Alsanor.Utils
{
    /// <summary>
    /// Holds one T and stores it as JSON at path; a relative path is taken under
    /// Application.persistentDataPath. A missing or unreadable file leaves the current data.
    /// </summary>
    public class PersistentData<T> where T : class, new()
    {
        readonly string _path;
        T _data;

        public T data
        {
            get { return _data; }
        }

        public PersistentData(string path)
        {
            _path = Path.Combine(UnityEngine.Application.persistentDataPath, path);
            _data = new T();
        }

        public void Load()
        {
            if (!File.Exists(_path))
            {
                return;
            }
            try
            {
                _data = JSON.Deserialize<T>(File.ReadAllText(_path));
            }
            catch (Exception e)
            {
                Log.Warning("Failed to load persistent data path " + _path, e.Message);
            }
        }

        public void Write()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                File.WriteAllText(_path, JSON.Serialize(_data));
            }
            catch (Exception e)
            {
                Log.Warning("Failed to save persistent data path " + _path, e.Message);
            }
        }

        /// <summary>
        /// Only changes memory; Write persists it.
        /// </summary>
        public void Reset()
        {
            _data = new T();
        }
    }
}
