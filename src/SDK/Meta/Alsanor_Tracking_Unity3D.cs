/*
 * Holds name and version metadata for a tracking SDK package.
 */
namespace Alsanor.SDK.Meta
{
    public static class Alsanor_Tracking_Unity3D
    {
        public static readonly string name = "Alsanor.Tracking.Unity3D";
        public static readonly string version = "2.15.0";
    }
}
