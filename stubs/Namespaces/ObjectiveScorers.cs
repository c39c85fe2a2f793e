// Stand-in for the namespace ObjectiveScorers (outside library): src/ imports it but uses no type from it.
namespace ObjectiveScorers
{
    internal static class ObjectiveScorersNamespace
    {
    }
}
