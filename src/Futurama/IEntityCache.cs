/*
 * Creates and destroys Entitas entities, returns entity collections for sets of component type
 * ids, and exposes its repository.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public interface IEntityCache
    {
        Entity CreateEntity();
        void DestroyEntity(Entity item);
        EntityCollection GetCollection(int[] typeIds);
        EntityRepository repo { get; }
    }
}
