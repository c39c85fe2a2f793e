// Stand-in for the namespace Vexe.Runtime.Extensions (Vexe framework for Unity): src/ imports it but uses no type from it.
namespace Vexe.Runtime.Extensions
{
    internal static class VexeRuntimeExtensionsNamespace
    {
    }
}
