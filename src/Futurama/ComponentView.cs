using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The view of one board item, created by BoardView from its prefab. Item events go to the
    /// ComponentEventReceiverBase parts on this object and its children; each layer of the item is
    /// a child sprite, made on first use.
    /// </summary>
    public class ComponentView : MonoBehaviour, IComponentView
    {
        private const string LAYER_NAME = "Layer{0}";

        private readonly List<SpriteRenderer> _layers = new List<SpriteRenderer>();

        public string prefabId { get; set; }

        /// <summary>
        /// A view may come back from the prefab pool, so it is shown again with its transform as
        /// the prefab had it.
        /// </summary>
        public void SetToInitalState()
        {
            gameObject.SetActive(true);
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Every event goes to every receiver, in list order. The result is the longest time any
        /// receiver reported, so the caller knows when all reactions are over.
        /// </summary>
        public float HandleItemEvents(List<ItemEvents.Event> listOfEvents)
        {
            float duration = 0f;
            ComponentEventReceiverBase[] receivers = GetComponentsInChildren<ComponentEventReceiverBase>();
            for (int i = 0; i < listOfEvents.Count; i++)
            {
                for (int j = 0; j < receivers.Length; j++)
                {
                    duration = Mathf.Max(duration, receivers[j].OnEvent(listOfEvents[i]));
                }
            }
            return duration;
        }

        /// <summary>
        /// x and y are board coordinates under the board view; z is kept.
        /// </summary>
        public void UpdatePosition(float x, float y)
        {
            Vector3 position = transform.localPosition;
            position.x = x;
            position.y = y;
            transform.localPosition = position;
        }

        public void UpdateLayer(int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color = null, float delay = 0.0f)
        {
            if (delay > 0f)
            {
                StartCoroutine(UpdateLayerDelayed(index, spriteName, layerName, cullingLayer, color, delay));
            }
            else
            {
                SetLayer(index, spriteName, layerName, cullingLayer, color);
            }
        }

        private IEnumerator UpdateLayerDelayed(int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color, float delay)
        {
            yield return new WaitForSeconds(delay);
            SetLayer(index, spriteName, layerName, cullingLayer, color);
        }

        /// <summary>
        /// The sprite comes from the scene's SpriteRegistry; without one the layer stays blank.
        /// A null color leaves the layer's color as it is.
        /// </summary>
        private void SetLayer(int index, string spriteName, string layerName, int cullingLayer, Vector4<float> color)
        {
            SpriteRenderer layer = GetLayer(index);
            SpriteRegistry registry = FindObjectOfType<SpriteRegistry>();
            layer.sprite = registry != null && !string.IsNullOrEmpty(spriteName) ? registry.GetSprite(spriteName) : null;
            layer.sortingLayerName = layerName;
            layer.sortingOrder = cullingLayer;
            if (color != null)
            {
                layer.color = new Color(color.r, color.g, color.b, color.a);
            }
        }

        private SpriteRenderer GetLayer(int index)
        {
            while (_layers.Count <= index)
            {
                GameObject layerObject = new GameObject(string.Format(LAYER_NAME, _layers.Count));
                layerObject.transform.SetParent(transform, false);
                _layers.Add(layerObject.AddComponent<SpriteRenderer>());
            }
            return _layers[index];
        }

        /// <summary>
        /// The receivers are reset and the view goes back to the prefab pool of the object tagged
        /// Services, or is destroyed when there is none.
        /// </summary>
        public void Remove()
        {
            StopAllCoroutines();
            ComponentEventReceiverBase[] receivers = GetComponentsInChildren<ComponentEventReceiverBase>(true);
            for (int i = 0; i < receivers.Length; i++)
            {
                receivers[i].Reset();
            }

            GameObject services = GameObject.FindGameObjectWithTag("Services");
            PrefabService prefabService = services != null ? services.GetComponent<PrefabService>() : null;
            if (prefabService != null && prefabId != null)
            {
                prefabService.ReturnToPool(prefabId, gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
