// Stand-in for the maker's SBS file helpers (Alsanor.Services.Core.Storage): a lock per file path, atomic file writes, and file storage signed with a key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.Core.Storage
{
    public class SbsContextLock
    {
        private readonly Dictionary<string, object> _locks = new Dictionary<string, object>();

        private object LockFor(string path)
        {
            lock (_locks)
            {
                object pathLock;
                if (!_locks.TryGetValue(path, out pathLock))
                {
                    pathLock = new object();
                    _locks[path] = pathLock;
                }
                return pathLock;
            }
        }

        public void With(string path, Action action)
        {
            lock (LockFor(path))
            {
                action();
            }
        }

        public T With<T>(string path, Func<T> func)
        {
            lock (LockFor(path))
            {
                return func();
            }
        }
    }

    public static class AtomicFile
    {
        // write gets a temporary path to fill; the file then replaces path in one move.
        public static void WriteDataAtomic(string path, Action<string> write)
        {
            string temporaryPath = path + ".tmp";
            write(temporaryPath);
            File.Move(temporaryPath, path, true);
        }
    }

    public class SbsFileStorage
    {
        public string Load(string path)
        {
            return File.ReadAllText(path);
        }

        public void Save(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            AtomicFile.WriteDataAtomic(path, temporaryPath => File.WriteAllText(temporaryPath, text));
        }
    }

    // Stores the data with an HMAC-SHA256 signature made with the key on its first line; Load
    // throws when the signature does not match, so a changed file is not read.
    public class SbsSignedStorage
    {
        private readonly SbsFileStorage _storage;
        private readonly byte[] _key;

        public SbsSignedStorage(SbsFileStorage storage, string key)
        {
            _storage = storage;
            _key = Encoding.UTF8.GetBytes(key);
        }

        public ISbsData Load(string path)
        {
            string text = _storage.Load(path);
            int lineEnd = text.IndexOf('\n');
            if (lineEnd < 0 || text.Substring(0, lineEnd) != Sign(text.Substring(lineEnd + 1)))
            {
                throw new InvalidDataException("The signature of " + path + " does not match");
            }
            return new SbsRichData(text.Substring(lineEnd + 1));
        }

        public void Save(string path, string data)
        {
            _storage.Save(path, Sign(data) + "\n" + data);
        }

        private string Sign(string data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(_key))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }
    }
}
