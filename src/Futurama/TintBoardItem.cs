/*
 * Tints all child sprites and meshes for a while by swapping in an additive or negative material,
 * fading its tint in, and then restoring the original materials. Each TintBoardItem event may
 * update the color, fade duration, reset time and material type; any value not sent keeps what an
 * earlier event set. PlayEffect swaps the materials, starts AnimateColorChange after the event
 * delay and calls ResetMaterial at the reset time. _tweenStartTime is the shared flag: it is
 * non-zero while the fade runs, and ResetMaterial zeroes it to end the fade loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class TintBoardItem : ComponentEventReceiverBase
    {
        public enum TiniBoardType
        {
            Additive,
            Negativ
        }

        public Material _additiveMaterial;
        public Material _negativeMaterial;

        private List<SpriteRenderer> _sprites;
        private List<MeshRenderer> _meshRenderer;
        private Texture _mainTex;
        private Material _materialToUse;
        private Material defaultMaterial;
        private readonly Dictionary<Renderer, Material> _defaultMaterials = new Dictionary<Renderer, Material>();

        private readonly Color _startColor = new Color(1, 1, 1, 0);
        private Color _effectColor = Color.white;
        private float _fadeDuration;
        private float _resetTime = 0.5f;
        private float _tweenStartTime;
        private Color _tweenColor = Color.white;

        private void Start()
        {
            _sprites = new List<SpriteRenderer>();
            _meshRenderer = new List<MeshRenderer>();

            // These list overloads skip inactive children, and renderers added later are not
            // picked up.
            GetComponentsInChildren(_sprites);
            GetComponentsInChildren(_meshRenderer);
        }

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            if (itemEvent.id == ItemEventId.TintBoardItem)
            {
                if (itemEvent.options.ContainsKey("color"))
                {
                    _effectColor = (Color)itemEvent.options["color"];
                }
                if (itemEvent.options.ContainsKey("duration"))
                {
                    _fadeDuration = (float)itemEvent.options["duration"];
                }
                if (itemEvent.options.ContainsKey("resetTime"))
                {
                    _resetTime = (float)itemEvent.options["resetTime"];
                }
                if (itemEvent.options.ContainsKey("type"))
                {
                    TiniBoardType type = (TiniBoardType)(int)itemEvent.options["type"];
                    _materialToUse = GetMaterial(type);
                }

                StartCoroutine(PlayEffect(itemEvent));
            }
            return 0;
        }

        private Material GetMaterial(TiniBoardType type)
        {
            switch (type)
            {
                case TiniBoardType.Additive:
                    return _additiveMaterial;
                case TiniBoardType.Negativ:
                    return _negativeMaterial;
            }
            // Any other enum value falls back to defaultMaterial, which holds the last material
            // PlayEffect read, or null before the first effect.
            return defaultMaterial;
        }

        public override void Reset()
        {
            ResetMaterial();
        }

        private IEnumerator PlayEffect(ItemEvents.Event itemEvent)
        {
            // If no type has been sent yet, or the chosen material slot is empty, the effect does
            // nothing.
            if (_materialToUse)
            {
                for (int i = 0; i < _sprites.Count; i++)
                {
                    defaultMaterial = _sprites[i].material;
                    // Only the first swap since the last reset stores the original, so an effect
                    // started before the previous one reset still restores the real original and
                    // not the tint material.
                    if (!_defaultMaterials.ContainsKey(_sprites[i])) _defaultMaterials[_sprites[i]] = defaultMaterial;
                    _sprites[i].material = _materialToUse;
                    // Sprites start as transparent white, the same _startColor the fade begins
                    // from.
                    _sprites[i].color = _startColor;
                    _sprites[i].material.SetColor("_TintColor", _startColor);
                }

                for (int i = 0; i < _meshRenderer.Count; i++)
                {
                    defaultMaterial = _meshRenderer[i].material;
                    if (!_defaultMaterials.ContainsKey(_meshRenderer[i])) _defaultMaterials[_meshRenderer[i]] = defaultMaterial;
                    _mainTex = defaultMaterial.mainTexture;
                    _meshRenderer[i].material = _materialToUse;
                    // The effect material takes over the mesh's main texture, so the mesh keeps
                    // its look under the tint.
                    _meshRenderer[i].material.mainTexture = _mainTex;
                    _meshRenderer[i].material.SetColor("_TintColor", _startColor);
                }

                yield return new WaitForSeconds(itemEvent.delay);

                _tweenStartTime = Time.time;
                StartCoroutine(AnimateColorChange());

                // Resetting happens _resetTime after the event, or right after the fade starts if
                // the delay is longer. With delay 0.2 and resetTime 0.5, the swap is immediate,
                // the fade starts at 0.2 s and the reset comes at 0.5 s; with delay 0.8, the reset
                // comes at 0.8 s.
                yield return new WaitForSeconds(Mathf.Max(0, _resetTime - itemEvent.delay));

                ResetMaterial();
            }
        }

        private void ResetMaterial()
        {
            // Before the fade starts, _tweenStartTime is 0, so a Reset call at that point restores
            // nothing and the pending coroutine restores the materials later.
            if (_tweenStartTime != 0)
            {
                _tweenStartTime = 0;
                Material original;
                for (int i = 0; i < _sprites.Count; i++)
                {
                    if (_defaultMaterials.TryGetValue(_sprites[i], out original) && original != null)
                    {
                        _sprites[i].material = original;
                        _sprites[i].material.SetColor("_TintColor", _startColor);
                    }
                    _sprites[i].color = Color.white;
                }

                for (int i = 0; i < _meshRenderer.Count; i++)
                {
                    if (_defaultMaterials.TryGetValue(_meshRenderer[i], out original) && original != null)
                    {
                        _meshRenderer[i].material = original;
                    }
                    _meshRenderer[i].material.SetColor("_TintColor", Color.white);
                }
                // Clearing lets the next effect record the renderers' materials afresh.
                _defaultMaterials.Clear();
            }
        }

        private IEnumerator AnimateColorChange()
        {
            WaitForEndOfFrame delay = new WaitForEndOfFrame();
            while (_tweenStartTime != 0)
            {
                // Color.Lerp clamps its factor, so after _fadeDuration the tint holds at
                // _effectColor until ResetMaterial zeroes _tweenStartTime.
                _tweenColor = Color.Lerp(_startColor, _effectColor, (Time.time - _tweenStartTime) / _fadeDuration);
                for (int i = 0; i < _sprites.Count; i++)
                {
                    _sprites[i].color = _tweenColor;
                    _sprites[i].material.SetColor("_TintColor", _tweenColor);
                }
                for (int i = 0; i < _meshRenderer.Count; i++)
                {
                    _meshRenderer[i].material.SetColor("_TintColor", _tweenColor);
                }
                yield return delay;
            }
            yield break;
        }
    }
}
