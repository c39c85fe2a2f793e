/*
 * Swaps the sprite, on an UpdateSprite event, to the entry of sprites chosen by the event's value
 * option.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    internal class SpriteSelectionView : ComponentEventReceiverBase
    {
        public SpriteRenderer spriteRenderer;

        public Sprite[] sprites;

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            float delay = 0f;
            switch (itemEvent.id)
            {
                case ItemEventId.UpdateSprite:
                    {
                        int value = (int)itemEvent.options["value"];

                        // An index outside the array only logs an error and keeps the current
                        // sprite; the event returns 0 either way.
                        if (value >= 0 && value < sprites.Length)
                        {
                            spriteRenderer.sprite = sprites[value];
                        }
                        else
                        {
                            Log.Error("MISSING SPRITE " + value + " " + gameObject.name, string.Empty);
                        }
                    }
                    break;
            }

            return delay;
        }
    }
}
