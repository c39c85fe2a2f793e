// Stand-in for the namespace BuildConstants (build-time constants library): src/ imports it but uses no type from it.
namespace BuildConstants
{
    internal static class BuildConstantsNamespace
    {
    }
}
