// Stand-in for the namespace FuturamaCommon.Util (outside library): src/ imports it but uses no type from it.
namespace FuturamaCommon.Util
{
    internal static class FuturamaCommonUtilNamespace
    {
    }
}
