/*
 * Entitas system contract that also exposes a read-only isEmpty flag.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public interface IFuturamaSystem : IEntitySystem
    {
        bool isEmpty { get; }
    }
}
