// Stand-in for the maker's Alsanor.Services namespaces that src/ imports without using a type from them.

namespace Alsanor.Services.Analytics
{
    internal static class AnalyticsNamespace
    {
    }
}

namespace Alsanor.Services.Core.Network
{
    internal static class CoreNetworkNamespace
    {
    }
}

namespace Alsanor.Services.Core.Operations
{
    internal static class CoreOperationsNamespace
    {
    }
}

namespace Alsanor.Services.Core.ProPlayerData
{
    internal static class CoreProPlayerDataNamespace
    {
    }
}

namespace Alsanor.Services.MobileFriends.FacebookUtility
{
    internal static class MobileFriendsFacebookUtilityNamespace
    {
    }
}

namespace Alsanor.Services.SemanticCommands
{
    internal static class SemanticCommandsNamespace
    {
    }
}

namespace Alsanor.Services.Network
{
    internal static class NetworkNamespace
    {
    }
}

namespace Alsanor.Services.RemoteConfig
{
    internal static class RemoteConfigNamespace
    {
    }
}

namespace Alsanor.Services.Facebook
{
    internal static class FacebookNamespace
    {
    }
}

namespace Alsanor.Services.Time
{
    internal static class TimeNamespace
    {
    }
}

namespace Alsanor.Services.Server
{
    internal static class ServerNamespace
    {
    }
}
