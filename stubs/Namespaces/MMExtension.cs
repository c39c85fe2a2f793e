// Stand-in for the namespace MMExtension (outside library): src/ imports it but uses no type from it.
namespace MMExtension
{
    internal static class MMExtensionNamespace
    {
    }
}
