// Stand-in for the namespace TouchScript (touch input library): src/ imports it but uses no type from it.
namespace TouchScript
{
    internal static class TouchScriptNamespace
    {
    }
}
