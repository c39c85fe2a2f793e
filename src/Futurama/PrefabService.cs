/*
 * Loads prefabs from Resources, caches them by id and recycles their instances through per-id
 * stacks when pooling is enabled. GetInstance takes from the pool or creates a new instance.
 * ReturnToPool parks an instance inactive under poolAnchor, or destroys it when pooling is off. A
 * running count of pooled objects is kept in step on every push, pop and clear, and shown in the
 * anchor's name.
 */
using System.Collections.Generic;
using Futurama_Alsanor;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class PrefabService : MonoBehaviour
    {
        private const string POOL_ANCHOR_NAME = "PrefabServicePool";

        public GameObject poolAnchor;

        public bool poolingEnabled;

        /// <summary>
        /// Total pooled instances across all ids; UpdatePoolName shows it on the anchor.
        /// </summary>
        private int _objectsInPool;

        private Dictionary<string, GameObject> _prefabCache = new Dictionary<string, GameObject>();
        private Dictionary<string, Stack<GameObject>> _instancePools = new Dictionary<string, Stack<GameObject>>();

        public GameObject GetPrefab(string prefabId)
        {
            GameObject prefab = null;
            // A failed load caches null, so a missing prefab is looked up again on every call
            // instead of being served from the cache.
            _prefabCache.TryGetValue(prefabId, out prefab);
            if (prefab == null)
            {
                prefab = Resources.Load<GameObject>(prefabId);
                _prefabCache[prefabId] = prefab;
            }
            return prefab;
        }

        public void ClearPrefabCache()
        {
            _prefabCache.Clear();
        }

        public GameObject GetInstance(string prefabId)
        {
            GameObject instance = null;

            Stack<GameObject> pool = null;
            _instancePools.TryGetValue(prefabId, out pool);
            // Pooled objects are used only while poolingEnabled is true. Turning it off leaves
            // existing pools untouched, and new instances are created instead.
            if (poolingEnabled && pool != null && pool.Count > 0)
            {
                instance = pool.Pop();
                // A reused instance is still parented under poolAnchor; the caller must reparent
                // it, as CreateSubView does.
                instance.SetActive(true);
                --_objectsInPool;
                UpdatePoolName();
            }
            //if pool for prefab id is empty - create new instance
            else
            {
                // Returns null when the prefab cannot be loaded.
                instance = CreateInstance(prefabId);
            }

            return instance;
        }

        void UpdatePoolName()
        {
            if (poolAnchor != null)
            {
                poolAnchor.name = string.Format("{0} (Pooled {1})", POOL_ANCHOR_NAME, _objectsInPool);
            }
        }

        public GameObject CreateInstance(string prefabId)
        {
            GameObject prefab = GetPrefab(prefabId);
            if (prefab == null)
            {
                return null;
            }

            return Instantiate(prefab);
        }

        public void ReturnToPool(string prefabId, GameObject instance)
        {
            // With pooling off the instance is destroyed instead of kept.
            if (!poolingEnabled)
            {
                Destroy(instance);
                return;
            }

            Stack<GameObject> pool = null;
            _instancePools.TryGetValue(prefabId, out pool);
            if (pool == null)
            {
                pool = new Stack<GameObject>();
                _instancePools[prefabId] = pool;
            }
            
            pool.Push(instance);

            // Needs poolAnchor to be set. Parenting happens before deactivation, and the local
            // position and scale are reset.
            AttachToRoot(poolAnchor, instance);

            instance.SetActive(false);
            ++_objectsInPool;
            UpdatePoolName();
        }

        public void AttachToRoot(GameObject root, GameObject gameObject)
        {
            // Passing false keeps the local transform values rather than the world position, and
            // they are then forced to zero offset and unit scale.
            gameObject.transform.SetParent(root.transform, false);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
        }

        public void ClearPool(string prefabId)
        {
            Stack<GameObject> pool = null;
            if (_instancePools.TryGetValue(prefabId, out pool))
            {
                // Subtracted before clearing so the counter matches the remaining pooled objects.
                _objectsInPool -= pool.Count;
                foreach (GameObject instance in pool)
                {
                    Destroy(instance);
                }

                pool.Clear();
            }

            UpdatePoolName();
        }

        /// <summary>
        /// ClearPool only empties the stacks and never changes the dictionary during the loop, so
        /// the dictionary is cleared afterwards.
        /// </summary>
        public void ClearAllPools()
        {
            foreach (var entry in _instancePools)
            {
                ClearPool(entry.Key);
            }

            _instancePools.Clear();
        }

        /// <summary>
        /// Takes a pooled or new instance, places it at the parent's origin at unit scale, and tags
        /// its IMediatableView with the prefab id. The prefab must exist and carry an
        /// IMediatableView component.
        /// </summary>
        public IMediatableView CreateSubView(string prefabId, GameObject parent)
        {
            GameObject viewObject = GetInstance(prefabId);
            viewObject.transform.SetParent(parent.transform, false);
            viewObject.transform.localPosition = Vector3.zero;
            viewObject.transform.localScale = Vector3.one;

            IMediatableView view = viewObject.GetComponent(typeof(IMediatableView)) as IMediatableView;
            view.viewId = prefabId;
            return view;
        }
    }
}
