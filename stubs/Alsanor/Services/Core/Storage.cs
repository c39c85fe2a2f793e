// Stand-in for the maker's SBS file helpers (Alsanor.Services.Core.Storage): a lock per file path and atomic file writes.
using System;
using System.Collections.Generic;
using System.IO;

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
}
