// Stand-in for the UnityEngine.Assertions namespace (Unity engine): src imports it but uses nothing from it, so it only holds a marker.
namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespaceMarker
    {
    }
}
