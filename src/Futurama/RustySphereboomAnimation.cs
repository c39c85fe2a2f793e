/*
 * Moves a sprite into or out of a target position, depending on the event id. Both paths read
 * targetPosition from the event options and swap the child sprite to defaultSpriteMaterial on
 * sorting order 2. Each then schedules its tween by method name after the event delay. The
 * material in use before the swap is kept so Reset can put it back. Reset also restores the white
 * color and reactivates the first child, which the suck-in path turns off.
 */
using DG.Tweening;
using StackNamespace;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class RustySphereboomAnimation : ComponentEventReceiverBase
    {
        public Material defaultSpriteMaterial;

        private Material originalMaterial;
        private Vector3 originalPosition;
        private Vector3 targetPosition;

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            if (itemEvent.id == ItemEventId.SuckIntoRustySphereboom)
            {
                targetPosition = (Vector3)itemEvent.options["targetPosition"];
                SwitchToUnmaskedMaterial();
                // Invoke finds the method by its string name, so renaming PlaySuckInAnimation
                // breaks the call without a compile error; the returned time is the delay plus 0.5
                // s.
                Invoke("PlaySuckInAnimation", itemEvent.delay);
                return (itemEvent.delay + 0.5f);
            }

            if (itemEvent.id == ItemEventId.SpitOutRustySphereboom)
            {
                targetPosition = (Vector3)itemEvent.options["targetPosition"];

                SwitchToUnmaskedMaterial();
                Invoke("PlaySpitOutAnimation", itemEvent.delay);
            }

            // Spit-out and every other event return 0, so callers do not wait for the spit-out
            // tween.
            return 0f;
        }

        private void SwitchToUnmaskedMaterial()
        {
            SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            if ((bool)spriteRenderer)
            {
                // Reading material gives this renderer its own material instance; that instance is
                // what Reset puts back.
                originalMaterial = spriteRenderer.material;
                spriteRenderer.sharedMaterial = defaultSpriteMaterial;
                spriteRenderer.sortingOrder = 2;
            }
        }

        private void PlaySpitOutAnimation()
        {
            // Save original localPosition
            originalPosition = gameObject.transform.localPosition;
            // Jumps to the target first, then tweens back to the saved position over 1.5 s, so the
            // sprite appears to come out of the target.
            gameObject.transform.localPosition = targetPosition;

            Tweener tweener = gameObject.transform.DOLocalMove(originalPosition, 1.5f).SetEase(Ease.OutSine);

            Transform particleEmitter = gameObject.transform.GetChild(0);
            if ((bool)particleEmitter)
            {
                Tweener spriteTweener = particleEmitter.DOShakePosition(2f, 5f, 10, 90f, false).SetDelay(0.2f);
            }
        }

        private void PlaySuckInAnimation()
        {
            // Keeps the object's own depth so only x and y move.
            targetPosition.z = gameObject.transform.localPosition.z;
            Tweener tweener = gameObject.transform.DOLocalMove(targetPosition, 1.0f).SetEase(Ease.InCubic);
            tweener.OnComplete(OnSuckInComplete);

            // The shrink starts at 0.8 s and lasts 0.5 s, the fade starts at 1 s and lasts 0.2 s,
            // and the move completes at 1 s, which hides the first child.
            Tweener scaleTweener = gameObject.transform.GetChild(0).DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f).SetDelay(0.8f);
            Transform particleEmitter = gameObject.transform.GetChild(0);
            if ((bool)particleEmitter)
            {
                Tweener spriteTweener = particleEmitter.DOShakePosition(1f, 5f, 10, 90f, false);
            }

            SpriteRenderer ship = gameObject.GetComponentInChildren<SpriteRenderer>();
            Tweener fadeTweener = ship.DOFade(0, 0.2f).SetDelay(1f);
        }

        private void OnSuckInComplete()
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }

        public override void Reset()
        {
            Transform particleEmitter = gameObject.transform.GetChild(0);
            if ((bool)particleEmitter)
            {
                particleEmitter.gameObject.SetActive(true);
            }
            SpriteRenderer spriteRenderer = gameObject.GetComponentInChildren<SpriteRenderer>();
            if ((bool)spriteRenderer)
            {
                if (originalMaterial != null)
                {
                    spriteRenderer.sharedMaterial = originalMaterial;
                }
                spriteRenderer.color = Color.white;
            }
            base.Reset();
        }
    }
}
