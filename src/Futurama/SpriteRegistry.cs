/*
 * Name-to-sprite lookup built from SpriteRenderer children. Containers that start before the
 * registry are parked in a static list. When the registry's Start runs, it reads its own children
 * and every parked container, clears the list and becomes the static instance. After that,
 * containers are added and removed directly. Each registered renderer's GameObject is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Futurama
{

    public class SpriteRegistry : MonoBehaviour
    {
        private static SpriteRegistry _spriteRegistry;

        IDictionary<string, Sprite>
                _nameSpriteMap;

        static List<GameObject> _spriteContainers = new List<GameObject>();

        public static void AddSpriteContainer(SpriteContainer spriteContainer)
        {
            // Before the registry's Start has run, the container is only remembered, and its
            // sprites are read later.
            if (_spriteRegistry == null)
            {
                _spriteContainers.Add(spriteContainer.gameObject);
            }
            else
            {
                _spriteRegistry.AddSprites(spriteContainer.gameObject);
            }
        }

        public static void RemoveSpriteContainer(SpriteContainer spriteContainer)
        {
            if (_spriteRegistry == null)
            {
                _spriteContainers.Remove(spriteContainer.gameObject);
            }
            else
            {
                _spriteRegistry.RemoveSprites(spriteContainer.gameObject);
            }
        }

        void Awake()
        {
            if (_spriteRegistry != null)
            {
                Destroy(gameObject);
            }

            _nameSpriteMap = new Dictionary<string, Sprite>();
        }

        void Start()
        {
            AddSprites(gameObject);
            foreach (var go in _spriteContainers)
            {
                AddSprites(go);
            }
            _spriteContainers.Clear();

            // Published only after the parked containers are read, so AddSpriteContainer keeps
            // parking containers until the map is filled.
            _spriteRegistry = this;
        }

        private void AddSprites(GameObject spriteContainer)
        {
            // Only active renderers are found here, and each registered one is then deactivated;
            // RemoveSprites includes inactive ones so that it finds them again.
            SpriteRenderer[] spriteRenderers = spriteContainer.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                Sprite sprite = spriteRenderer.sprite;
                string name = spriteRenderer.gameObject.name;
                if (sprite != null)
                {
                    // Keys are GameObject names. The first sprite seen for a name is kept, and
                    // later ones are only logged, though they are still deactivated.
                    if (!_nameSpriteMap.ContainsKey(name))
                    {
                        _nameSpriteMap.Add(name, sprite);
                    }
                    else
                    {
                        Log.Warning("SPRITE REGISTRY : DUPLICATED ENTRY " + name, string.Empty);
                    }
                    spriteRenderer.gameObject.SetActive(false);
                }
                else
                {
                    Log.Warning("SPRITE REGISTRY : SPRITE NOT SET " + spriteRenderer.gameObject.name, string.Empty);
                }
            }
        }

        private void RemoveSprites(GameObject spriteContainer)
        {
            SpriteRenderer[] spriteRenderers = spriteContainer.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                Sprite sprite = spriteRenderer.sprite;
                string name = spriteRenderer.gameObject.name;
                // Removal is by name, so removing one container also drops a same-named sprite
                // registered from another container.
                if (sprite != null && _nameSpriteMap.ContainsKey(name))
                {
                    _nameSpriteMap.Remove(name);
                }
            }
        }

        public Sprite GetSprite(string spriteId)
        {
            Sprite sprite = null;
            // A missing id returns null after the assert.
            bool success = _nameSpriteMap.TryGetValue(spriteId, out sprite);
            Log.Assert(success, "missing sprite in registry " + spriteId, string.Empty);
            return sprite;
        }
    }
}
