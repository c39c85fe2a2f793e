// Stand-in for the namespace Lib.Graphic (outside library): src/ imports it but uses no type from it.
namespace Lib.Graphic
{
    internal static class LibGraphicNamespace
    {
    }
}
