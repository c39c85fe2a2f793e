// Stand-in for the namespace Fyber (Fyber SDK for Unity): src/ imports it but uses no type from it.
namespace Fyber
{
    internal static class FyberNamespace
    {
    }
}
