/*
 * Switches the sprite, after the event delay, to the entry of sprites chosen by the color option
 * of an UpdateColor event.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    internal class UpdateColorView : ComponentEventReceiverBase
    {
        public SpriteRenderer spriteRenderer;

        public Sprite[] sprites;

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            float duration = 0;
            switch (itemEvent.id)
            {
                case ItemEventId.UpdateColor:
                    {
                        int value = (int)itemEvent.options["color"];
                        // Only a valid index starts the delayed swap and returns the delay; an
                        // invalid one logs the parent and object names and returns 0.
                        if (value >= 0 && value < sprites.Length)
                        {
                            duration = itemEvent.delay;
                            StartCoroutine(DelayedUpdateColor(duration, value));
                        }
                        else
                        {
                            Log.Error("MISSING SPRITE FOR COLOR " + value + " " + transform.parent.gameObject.name + ">" + gameObject.name, string.Empty);
                        }
                    }
                    break;
            }

            return duration;
        }

        private IEnumerator DelayedUpdateColor(float delay, int colorIndex)
        {
            yield return new WaitForSeconds(delay);
            spriteRenderer.sprite = sprites[colorIndex];
        }

        private void OnDestroy()
        {
            // Drops each sprite reference and then the array, so nothing is held once the object
            // is gone.
            for (int i = 0, cnt = sprites.Length; i < cnt; i++)
            {
                sprites[i] = null;
            }
            sprites = null;
        }
    }
}
