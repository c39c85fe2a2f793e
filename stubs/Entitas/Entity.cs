// Stand-in for the maker's fork of Entitas (namespace Entitas): Entity with components keyed by int ids.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Entitas
{
    /// <summary>
    /// Holds components by component id (the game's CId constants). A flag component has an id and
    /// no object. One component class may sit under several ids.
    /// </summary>
    public class Entity
    {
        private readonly Dictionary<int, object> _components = new Dictionary<int, object>();

        public void AddComponent(int index)
        {
            AddComponent(index, null);
        }

        public T AddComponent<T>(int index) where T : new()
        {
            T component = new T();
            AddComponent(index, component);
            return component;
        }

        public void AddComponent(int index, object component)
        {
            if (_components.ContainsKey(index))
            {
                throw NewException("Entitas.EntityAlreadyHasComponentException", "Cannot add component " + index + " to " + this + ".", index);
            }
            _components.Add(index, component);
        }

        public bool HasComponent(int index)
        {
            return _components.ContainsKey(index);
        }

        /// <summary>
        /// The component at the id; default(T) for a flag component.
        /// </summary>
        public T GetComponent<T>(int index)
        {
            object component;
            if (!_components.TryGetValue(index, out component))
            {
                throw NewException("Entitas.EntityDoesNotHaveComponentException", "Cannot get component " + index + " from " + this + ".", index);
            }
            return component == null ? default(T) : (T)component;
        }

        /// <summary>
        /// Adds the flag component unless the entity already has the id.
        /// </summary>
        public void EnsureComponent(int index)
        {
            if (!_components.ContainsKey(index))
            {
                _components.Add(index, null);
            }
        }

        /// <summary>
        /// The existing component at the id, or a new T added there.
        /// </summary>
        public T EnsureComponent<T>(int index) where T : new()
        {
            if (_components.ContainsKey(index))
            {
                return GetComponent<T>(index);
            }
            return AddComponent<T>(index);
        }

        /// <summary>
        /// Makes sure the entity does not have the id: removes the component if it is there.
        /// </summary>
        public void PreventComponent(int index)
        {
            _components.Remove(index);
        }

        public void RemoveAllComponents()
        {
            _components.Clear();
        }

        internal bool HasComponents(int[] indices)
        {
            foreach (int index in indices)
            {
                if (!_components.ContainsKey(index))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The entity exceptions are the game's own classes (src/Entitas), which this assembly cannot
        /// reference, so they are found by name among the loaded assemblies.
        /// </summary>
        private static Exception NewException(string typeName, string message, int index)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName);
                if (type != null)
                {
                    return (Exception)Activator.CreateInstance(type, message, index);
                }
            }
            return new InvalidOperationException(message + " (component index " + index + ")");
        }
    }
}
