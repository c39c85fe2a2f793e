// Stand-in for the maker's fork of Entitas (namespace Entitas): EntityRepository, EntityCollection and IEntitySystem.
using System.Collections;
using System.Collections.Generic;

namespace Entitas
{
    /// <summary>
    /// Creates and destroys entities and answers which of them have given components.
    /// </summary>
    public class EntityRepository
    {
        private readonly List<Entity> _entities = new List<Entity>();

        public Entity CreateEntity()
        {
            Entity entity = new Entity();
            _entities.Add(entity);
            return entity;
        }

        public void DestroyEntity(Entity entity)
        {
            entity.RemoveAllComponents();
            _entities.Remove(entity);
        }

        /// <summary>
        /// A live collection: each enumeration lists the entities that have all the ids at that time.
        /// </summary>
        public EntityCollection GetCollection(int[] typeIds)
        {
            return new EntityCollection(this, typeIds);
        }

        internal List<Entity> Matching(int[] typeIds)
        {
            List<Entity> matching = new List<Entity>();
            foreach (Entity entity in _entities)
            {
                if (entity.HasComponents(typeIds))
                {
                    matching.Add(entity);
                }
            }
            return matching;
        }
    }

    /// <summary>
    /// The entities of one repository that have all the given component ids.
    /// </summary>
    public class EntityCollection : IEnumerable<Entity>
    {
        private readonly EntityRepository _repository;
        private readonly int[] _typeIds;

        internal EntityCollection(EntityRepository repository, int[] typeIds)
        {
            _repository = repository;
            _typeIds = (int[])typeIds.Clone();
        }

        public int Count
        {
            get { return _repository.Matching(_typeIds).Count; }
        }

        /// <summary>
        /// Enumerates a snapshot, so entities may be changed, created or destroyed meanwhile.
        /// </summary>
        public IEnumerator<Entity> GetEnumerator()
        {
            return _repository.Matching(_typeIds).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A system that works on entities; Execute runs it once.
    /// </summary>
    public interface IEntitySystem
    {
        void Execute();
    }
}
