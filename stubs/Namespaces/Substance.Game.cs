// Stand-in for the namespace Substance.Game (Allegorithmic Substance for Unity): src/ imports it but uses no type from it.
namespace Substance.Game
{
    internal static class SubstanceGameNamespace
    {
    }
}
