// Stand-in for the Spine.Unity namespace (Spine runtime for Unity): src imports it, while the components it uses (SkeletonAnimation, SkeletonRenderer) are in the global namespace.
namespace Spine.Unity
{
    internal static class UnityNamespace
    {
    }
}
