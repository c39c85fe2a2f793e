// Stand-in for the DG.Tweening.Core namespace (DOTween): src imports it but uses none of its types.
namespace DG.Tweening.Core
{
    internal static class CoreNamespace
    {
    }
}
