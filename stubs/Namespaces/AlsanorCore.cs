// Stand-in for the namespace AlsanorCore (outside library): src/ imports it but uses no type from it.
namespace AlsanorCore
{
    internal static class AlsanorCoreNamespace
    {
    }
}
