using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The scene's pool of finished effects. The first pool to wake is the instance; EffectView
    /// hands its object back here when it cleans up.
    /// </summary>
    public class ItemEffectPool : MonoBehaviour
    {
        public static ItemEffectPool instance { get; private set; }

        private readonly Dictionary<EffectId, Stack<GameObject>> _pooledEffects = new Dictionary<EffectId, Stack<GameObject>>();

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// An effect is kept inactive under the pool, by its effect id. An object without an
        /// EffectView is destroyed.
        /// </summary>
        public void PoolOrRemoveObject(GameObject effectObject)
        {
            EffectView effect = effectObject.GetComponent<EffectView>();
            if (effect == null)
            {
                Destroy(effectObject);
                return;
            }

            Stack<GameObject> pool;
            if (!_pooledEffects.TryGetValue(effect.id, out pool))
            {
                pool = new Stack<GameObject>();
                _pooledEffects[effect.id] = pool;
            }
            effectObject.SetActive(false);
            effectObject.transform.SetParent(transform, false);
            pool.Push(effectObject);
        }
    }
}
