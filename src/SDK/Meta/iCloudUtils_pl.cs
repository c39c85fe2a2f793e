/*
 * Declares name and version metadata for an iCloud utilities package, and a static Exclude method
 * that takes a full file path.
 */
using UnityEngine;

namespace Alsanor.SDK.Meta
{
    public static class Alsanor_iCloud_Utils
    {
        public static readonly string name = "Alsanor.iCloud.Utils";
        public static readonly string version = "0.0.2";
    }
}

namespace Dradeto.Alsanor.iCloud.Utils
{
    public static class IcloudBackup
    {
        public static void Exclude(string fullPath)
        { }
    }
}
