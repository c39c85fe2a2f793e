/*
 * Moves every child SpriteRenderer onto the sorting layer named by the target_layer option of swap
 * or set-layer events. It moves them back when the object is enabled again. The first layer change
 * records the original layer, and that record is never replaced afterwards.
 */
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class SetSortingLayerView : ComponentEventReceiverBase
    {
        private LayerId _originalSortingLayerName = LayerId.Null;

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            if (itemEvent.id == ItemEventId.SwapActive || itemEvent.id == ItemEventId.SwapPassive)
            {
                LayerId targetLayer = (LayerId)(int)itemEvent.options["target_layer"];
                SetChildrensSortingLayer(targetLayer);
            }
            else if (itemEvent.id == ItemEventId.SetSortingLayer)
            {
                LayerId targetLayer = (LayerId)(int)itemEvent.options["target_layer"];
                SetChildrensSortingLayer(targetLayer);
            }

            return 0f;
        }

        private void SetChildrensSortingLayer(LayerId targetLayer)
        {
            SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                if (_originalSortingLayerName == LayerId.Null)
                {
                    // Parsing requires the renderer's sorting layer name to match a LayerId member
                    // name; only the first renderer seen sets the original.
                    _originalSortingLayerName = EnumUtils.ParseEnum<LayerId>(spriteRenderer.sortingLayerName);
                }
                spriteRenderer.sortingLayerName = targetLayer.ToString();
            }
        }

        private void OnEnable()
        {
            // Nothing is restored until some layer change has recorded an original.
            if (_originalSortingLayerName != LayerId.Null)
            {
                SetChildrensSortingLayer(_originalSortingLayerName);
            }
        }
    }
}
