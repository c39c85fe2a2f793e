// Stand-in for the maker's Alsanor.Lambda.Network and Alsanor.Lambda.Storage namespaces: src/ imports them but uses no type from them.
namespace Alsanor.Lambda.Network
{
    internal static class NetworkNamespace
    {
    }
}

namespace Alsanor.Lambda.Storage
{
    internal static class StorageNamespace
    {
    }
}
