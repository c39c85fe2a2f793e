// Stand-in for the namespace Zenject (dependency injection library): src/ imports it but uses no type from it.
namespace Zenject
{
    internal static class ZenjectNamespace
    {
    }
}
