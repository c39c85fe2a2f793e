// Stand-in namespaces of the maker's Alsanor.* libraries that src imports but uses no type from: each holds one internal marker type so the using compiles.

namespace Alsanor.Strange.SignalCommandBinding
{
    internal static class SignalCommandBindingNamespace
    {
    }
}

namespace Alsanor.Strange.Logging.Framework
{
    internal static class LoggingFrameworkNamespace
    {
    }
}

namespace Alsanor.Foundation
{
    internal static class FoundationNamespace
    {
    }
}

namespace Alsanor.Foundation.Localization
{
    internal static class LocalizationNamespace
    {
    }
}

namespace Alsanor.Foundation.Logging
{
    internal static class LoggingNamespace
    {
    }
}

namespace Alsanor.Foundation.IO
{
    internal static class IONamespace
    {
    }
}

namespace Alsanor.Foundation.SocialValidation
{
    internal static class SocialValidationNamespace
    {
    }
}

namespace Alsanor.Foundation.SocialValidation.Senders
{
    internal static class SendersNamespace
    {
    }
}

namespace Alsanor.Coroutines
{
    internal static class CoroutinesNamespace
    {
    }
}

namespace Alsanor.Signals
{
    internal static class SignalsNamespace
    {
    }
}

namespace Alsanor.Wiring
{
    internal static class WiringNamespace
    {
    }
}

namespace Alsanor.Unity
{
    internal static class UnityNamespace
    {
    }
}

namespace Alsanor.UnityFramework
{
    internal static class UnityFrameworkNamespace
    {
    }
}

namespace Alsanor.UnityFramework.Network
{
    internal static class NetworkNamespace
    {
    }
}

namespace Alsanor.Environment
{
    internal static class EnvironmentNamespace
    {
    }
}

namespace Alsanor.Compatibility
{
    internal static class CompatibilityNamespace
    {
    }
}

namespace Alsanor.SFS.Board
{
    internal static class BoardNamespace
    {
    }
}

namespace Alsanor.Core
{
    internal static class CoreNamespace
    {
    }
}

namespace Alsanor.CoreServices.Unity3D
{
    internal static class Unity3DNamespace
    {
    }
}

namespace Alsanor.Events
{
    internal static class EventsNamespace
    {
    }
}

namespace Alsanor.Storage
{
    internal static class StorageNamespace
    {
    }
}

namespace Alsanor.UI.MVC
{
    internal static class MVCNamespace
    {
    }
}

namespace Alsanor.UserFramework
{
    internal static class UserFrameworkNamespace
    {
    }
}

namespace Alsanor.Users
{
    internal static class UsersNamespace
    {
    }
}

namespace Alsanor.Server.Api
{
    internal static class ApiNamespace
    {
    }
}

namespace Alsanor.Pulsepoint.Metrics
{
    internal static class MetricsNamespace
    {
    }
}

namespace Alsanor.Service
{
    internal static class ServiceNamespace
    {
    }
}
