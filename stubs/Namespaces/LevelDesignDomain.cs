// Stand-in for the namespace LevelDesignDomain (outside library): src/ imports it but uses no type from it.
namespace LevelDesignDomain
{
    internal static class LevelDesignDomainNamespace
    {
    }
}
