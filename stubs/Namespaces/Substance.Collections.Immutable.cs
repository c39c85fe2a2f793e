// Stand-in for the namespace Substance.Collections.Immutable (outside library): src/ imports it but uses no type from it.
namespace Substance.Collections.Immutable
{
    internal static class SubstanceCollectionsImmutableNamespace
    {
    }
}
