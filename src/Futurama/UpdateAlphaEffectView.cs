/*
 * Fades the alpha of all child sprites toward the value option of an Update event, over an
 * optional duration. A new event stops the running fade first.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class UpdateAlphaEffectView : ComponentEventReceiverBase
    {
        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            if (itemEvent.id == ItemEventId.Update && itemEvent.options.ContainsKey("value"))
            {
                object value = 0;
                object duration = 0;
                itemEvent.options.TryGetValue("value", out value);
                if (!itemEvent.options.TryGetValue("duration", out duration)) duration = 0f;
                StopAllCoroutines();
                StartCoroutine(TweenAlpha((float)value, (float)duration));
            }
            return 0;
        }

        private IEnumerator TweenAlpha(float alpha, float tweenTime)
        {
            SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
            float time = 0;
            WaitForEndOfFrame loopdelay = new WaitForEndOfFrame();
            while (time <= tweenTime)
            {
                time += Time.deltaTime;
                for (int i = 0; i < spriteRenderers.Length; ++i)
                {
                    SpriteRenderer spriteRenderer = spriteRenderers[i];
                    Color color = spriteRenderer.color;
                    // Each frame lerps from the current, already moved alpha, so the curve is not
                    // linear: from 1 to 0 over 1 s in 0.25 s frames gives 0.75, 0.375, about 0.09,
                    // then 0. Mathf.Lerp clamps the factor, so a zero duration snaps to the target
                    // on the first frame.
                    color.a = Mathf.Lerp(color.a, alpha, time / tweenTime);
                    spriteRenderer.color = color;
                }
                yield return loopdelay;
            }
        }
    }
}
