/*
 * Futurama context variant that adds read access to the Strange command binder.
 */
using strange.extensions.command.api;

namespace Alsanor.Futurama
{
    public interface IHeadlessFuturamaContext : IFuturamaContext
    {
        ICommandBinder commandBinder { get; }
    }
}
