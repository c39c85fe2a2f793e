/*
 * Creates a spider sprite under this view, moves it to another view's position and then reparents
 * it to that view. A move and a HandOverSubview event may arrive in either order. Whichever
 * finishes second performs the handover, with _movementReady and _targetView as the shared flags.
 * After the handover, the receiving SpiderView holds the sprite and this one holds nothing.
 */
using System.Collections;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class SpiderView : ComponentEventReceiverBase
    {
        public GameObject spiderPrefab;

        private GameObject _spiderSprite;
        private bool _movementReady = false;
        private ComponentView _targetView;

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            float delay = 0f;

            switch (itemEvent.id)
            {
                case ItemEventId.CreateSpider:
                    _spiderSprite = Instantiate(spiderPrefab);
                    _spiderSprite.transform.parent = transform;
                    _spiderSprite.transform.localPosition = Vector3.zero;
                    break;
                case ItemEventId.MoveSpider:
                    Vector2 moveTargetPosition = (Vector2)itemEvent.options["targetPosition"];
                    ComponentView targetView = (ComponentView)itemEvent.options["targetView"];
                    // Duration must be a boxed float; it is also returned so callers wait for the
                    // move.
                    delay = (float)itemEvent.options["duration"];
                    StartCoroutine(MoveToRoutine(moveTargetPosition, delay, targetView));
                    break;
                case ItemEventId.HandOverSubview:
                    _targetView = (ComponentView)itemEvent.options["targetView"];
                    if (_movementReady)
                    {
                        HandOverSpiderView();
                    }
                    break;
            }

            return delay;
        }

        private void HandOverSpiderView()
        {
            _spiderSprite.transform.parent = _targetView.transform;
            // SetSpiderView is private but callable here because the target is the same class; the
            // target object must carry a SpiderView component.
            _targetView.GetComponent<SpiderView>().SetSpiderView(_spiderSprite);
            _movementReady = false;
            _spiderSprite = null;
            _targetView = null;
        }

        private void SetSpiderView(GameObject spiderSpriteGO)
        {
            _spiderSprite = spiderSpriteGO;
        }

        private IEnumerator MoveToRoutine(Vector2 targetPositon, float duration, ComponentView targetView)
        {
            Vector3 from = transform.position;
            // The start is this view's position, not the sprite's current one, and the option is
            // an offset from the parent's position.
            Vector3 to = (Vector3)targetPositon + transform.parent.position;

            float t = 0;
            while (t < duration)
            {
                t += Time.deltaTime;
                // Vector3.Lerp clamps its factor to 1, and a zero duration skips the loop, so the
                // sprite lands on the target at once.
                _spiderSprite.transform.position = Vector3.Lerp(from, to, t / duration);
                yield return new WaitForEndOfFrame();
            }
            _spiderSprite.transform.position = to;
            
            _movementReady = true;
            if (_targetView != null)
            {
                HandOverSpiderView();
            }
        }

        private void OnDestroy()
        {
            spiderPrefab = null;
        }
    }
}
