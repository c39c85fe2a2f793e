/*
 * Plays a ship fly-by on the UI layer when an Initial event arrives. The first such event caches
 * the ship's resting local position, the child object and both cameras. Each Initial then moves
 * the child from main-camera world space into UI-camera space, pushes the ship off to the left and
 * starts a coroutine. The coroutine flies the ship in, fires the animator's Show and Hide
 * triggers, and flies the ship out to the right. Reset puts the ship and child back, so the next
 * Initial starts from the same resting spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using StackNamespace;

namespace Alsanor.Futurama {
    public class RustySphereboom : ComponentEventReceiverBase {
        public const float SPAWN_DELAY = 2.5f;
        public const float SPAWN_Y_OFFSET = 270f;

        private Camera _mainCamera;
        private Camera _uiCamera;
        private Animator _animator;
        private GameObject _child;
        [SerializeField]
        private SpriteRenderer _ship;
        private readonly Vector3 START_POSITION_OFFSET = new Vector3(-2200, 200, 0);
        private readonly Vector3 END_POSITION_OFFSET = new Vector3(1800, 200, 0);
        private Vector3 shipTargetPosition = Vector3.zero;

        private void Init() {
            // Captured before OnEvent adds the start offset, so this is the resting spot the ship
            // flies in to; Init runs only on the first Initial, so it is not read again.
            shipTargetPosition = _ship.transform.localPosition;
            _child = transform.GetChild(0).gameObject;
            _animator = GetComponentInChildren<Animator>();
            _uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            _mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        }

        public override float OnEvent(ItemEvents.Event itemEvent) {
            if (itemEvent.id == ItemEventId.Initial) {
                if (_child == null) {
                    Init();
                }

                _child.transform.position = ToUISpace(_child.transform.position);
                // The offset is added to the current position, so a repeated Initial relies on
                // Reset having put the ship back first.
                _ship.transform.localPosition = _ship.transform.localPosition + START_POSITION_OFFSET;

                StartCoroutine(ExecuteDelayed(itemEvent));
            }

            // Returned for every event id and matches the sequence length: the fly-out starts at
            // 0.2 + 0.3 + 3 + 0.5 = 4 s, and its tween lasts 1 s.
            return 5f;
        }

        public override void Reset() {
            _ship.transform.localPosition = shipTargetPosition;
            _child.transform.localPosition = Vector3.zero;
            _ship.transform.localRotation = Quaternion.identity;
        }

        private IEnumerator ExecuteDelayed(ItemEvents.Event itemEvent) {
            // fly in
            _ship.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), 0.1f, RotateMode.LocalAxisAdd);
            // Snapping is on, so the move lands on whole units; the 1 s tween has long finished
            // before the fly-out reads localPosition.
            Tween flyIn = _ship.transform.DOLocalMove(shipTargetPosition, 1f, true).SetEase(Ease.OutBack, 1.0001f);
            yield return new WaitForSeconds(0.2f);

            // start animation
            _ship.transform.DOLocalRotate(new Vector3(0f, 0f, 20f), 0.8f, RotateMode.LocalAxisAdd);
            yield return new WaitForSeconds(0.3f);

            _animator.SetTrigger("Show");

            yield return new WaitForSeconds(3);
            _animator.SetTrigger("Hide");

            // fly out
            yield return new WaitForSeconds(0.5f);
            // The relative rotations add up to -20 + 20 + 5 - 20 = -15 degrees, which Reset clears
            // by restoring the identity rotation.
            _ship.transform.DOLocalRotate(new Vector3(0f, 0f, 5f), 0.2f, RotateMode.LocalAxisAdd);
            Tween flyOut = _ship.transform.DOLocalMove(_ship.transform.localPosition + END_POSITION_OFFSET, 1f, true).SetEase(Ease.InBack, 1.01f);
            yield return new WaitForSeconds(0.3f);
            _ship.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), 0.5f, RotateMode.LocalAxisAdd);
            yield return null;
        }

        protected Vector3 ToUISpace(Vector3 position) {
            // The screen point keeps the main camera's depth as z, which ScreenToWorldPoint takes
            // as the distance from the UI camera before z is flattened to 0.
            Vector3 wppos = _mainCamera.WorldToScreenPoint(position);//With GameCamera
            Vector3 ui = _uiCamera.ScreenToWorldPoint(wppos);//With UICamera
            ui.z = 0;
            return ui;
        }
    }
}
