// Stand-in for the namespace System.Collections.Generic.Extensions (outside collection-extensions library): src/ imports it but uses no type from it.
namespace System.Collections.Generic.Extensions
{
    internal static class SystemCollectionsGenericExtensionsNamespace
    {
    }
}
