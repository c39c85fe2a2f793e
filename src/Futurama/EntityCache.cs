/*
 * Wraps one EntityRepository made with the cache and passes creation, destruction and component
 * queries straight to it, so all callers share one set of entities.
 */
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The round's entities, all in one repository.
    /// </summary>
    public class EntityCache : IEntityCache
    {
        public EntityCache()
        {
            repo = new EntityRepository();
        }

        public EntityRepository repo { get; private set; }

        public Entity CreateEntity()
        {
            return repo.CreateEntity();
        }

        public void DestroyEntity(Entity item)
        {
            repo.DestroyEntity(item);
        }

        /// <summary>
        /// typeIds are component ids, as in CId.BoardPosition.
        /// </summary>
        public EntityCollection GetCollection(int[] typeIds)
        {
            return repo.GetCollection(typeIds);
        }
    }
}
