/*
 * Tints the assigned sprite from an optional color init option; without one, the current color
 * stays.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class SpriteTintEffectView : EffectView
    {
        public UnityEngine.SpriteRenderer spriteRenderer;

        public override void Init(IDictionary<string, object> options)
        {
            if (options.ContainsKey("color"))
            {
                spriteRenderer.color = (UnityEngine.Color)options["color"];
            }
        }
    }
}
