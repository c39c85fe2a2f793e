// Stand-in for the namespace StackNamespace (outside library): src/ imports it but uses no type from it.
namespace StackNamespace
{
    internal static class StackNamespaceNamespace
    {
    }
}
