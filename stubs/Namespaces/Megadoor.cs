// Stand-in for the namespace Megadoor (outside library): src/ imports it but uses no type from it.
namespace Megadoor
{
    internal static class MegadoorNamespace
    {
    }
}
