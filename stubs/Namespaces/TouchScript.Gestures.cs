// Stand-in for the namespace TouchScript.Gestures (touch input library): src/ imports it but uses no type from it.
namespace TouchScript.Gestures
{
    internal static class TouchScriptGesturesNamespace
    {
    }
}
