// Stand-in for StrangeIoC namespaces that src/ imports without using a type from them (and the capital-S spellings of them).
namespace strange.extensions.injector
{
    /// <summary>
    /// An empty class only makes this namespace exist, so a using directive naming it compiles.
    /// </summary>
    internal static class InjectorNamespace
    {
    }
}

namespace strange.extensions.mediation.api
{
    internal static class MediationApiNamespace
    {
    }
}

namespace strange.extensions.mediation.impl
{
    internal static class MediationImplNamespace
    {
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    internal static class EventDispatcherApiNamespace
    {
    }
}

namespace Strange.Extensions.Mediation.Impl
{
    internal static class MediationImplNamespace
    {
    }
}

namespace Strange.Extensions.Injector
{
    internal static class InjectorNamespace
    {
    }
}

namespace Strange.Extensions.Signal.Impl
{
    internal static class SignalImplNamespace
    {
    }
}

namespace Strange.Extensions.Command.Api
{
    internal static class CommandApiNamespace
    {
    }
}

namespace Strange.Extensions.Command.Impl
{
    internal static class CommandImplNamespace
    {
    }
}
