// Stand-in for the namespace Sbs.Core.State (SBS back-end client library): src/ imports it but uses no type from it.
namespace Sbs.Core.State
{
    internal static class SbsCoreStateNamespace
    {
    }
}
