using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Hands out copies of one prefab and takes them back for reuse. A returned object is inactive
    /// and parked under the pool; the caller activates and places what it gets.
    /// </summary>
    public class GameObjectPool : MonoBehaviour
    {
        public GameObject prefab;

        private readonly Stack<GameObject> _pooled = new Stack<GameObject>();

        /// <summary>
        /// A pooled object if there is one, otherwise a new copy of the prefab.
        /// </summary>
        public GameObject Get()
        {
            if (_pooled.Count > 0)
            {
                return _pooled.Pop();
            }
            return Instantiate(prefab);
        }

        public void Put(GameObject pooledObject)
        {
            pooledObject.SetActive(false);
            pooledObject.transform.SetParent(transform, false);
            _pooled.Push(pooledObject);
        }
    }
}
