// Stand-in for the namespace Sbs.Core (SBS back-end client library): src/ imports it but uses no type from it.
namespace Sbs.Core
{
    internal static class SbsCoreNamespace
    {
    }
}
