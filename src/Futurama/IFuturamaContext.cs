/*
 * Extends the Strange IContext with a StartSync call that takes and returns nothing.
 */
using strange.extensions.context.api;

namespace Alsanor.Futurama
{
    public interface IFuturamaContext : IContext
    {
        void StartSync();
    }
}
