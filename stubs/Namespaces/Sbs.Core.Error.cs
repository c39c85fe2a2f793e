// Stand-in for the namespace Sbs.Core.Error (SBS back-end client library): src/ imports it but uses no type from it.
namespace Sbs.Core.Error
{
    internal static class SbsCoreErrorNamespace
    {
    }
}
