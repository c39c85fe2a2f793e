// Stand-in for DG.Tweening.ShortcutExtensions and the UI/sprite modules (DOTween): each shortcut is a tween that sets its target's end value when done.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, where true rounds the values to whole numbers, snapping is ignored here
        /// and in every shortcut in this file that takes it.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate { target.position = endValue; });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate
            {
                Vector3 position = target.position;
                target.position = new Vector3(endValue, position.y, position.z);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate
            {
                Vector3 position = target.position;
                target.position = new Vector3(position.x, endValue, position.z);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate { target.localPosition = endValue; });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate
            {
                Vector3 position = target.localPosition;
                target.localPosition = new Vector3(endValue, position.y, position.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate
            {
                Vector3 position = target.localPosition;
                target.localPosition = new Vector3(position.x, endValue, position.z);
            });
        }

        /// <summary>
        /// Unlike DOTween, where LocalAxisAdd adds the value around the local axes, mode is ignored
        /// here and the end angles are always set as the world rotation.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(duration, delegate { target.eulerAngles = endValue; });
        }

        // With LocalAxisAdd the value is added to the current local rotation.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(duration, delegate
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    target.localRotation = target.localRotation * Quaternion.Euler(endValue);
                }
                else
                {
                    target.localEulerAngles = endValue;
                }
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(duration, delegate { target.localScale = endValue; });
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tweener(duration, delegate
            {
                Vector3 scale = target.localScale;
                target.localScale = new Vector3(endValue, scale.y, scale.z);
            });
        }

        // A shake or a punch ends where it started, so nothing is set.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            return new Tweener(duration, null);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            return new Tweener(duration, null);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return new Tweener(duration, null);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(duration, delegate { target.anchoredPosition = endValue; });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(duration, delegate
            {
                Color color = target.color;
                color.a = endValue;
                target.color = color;
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(duration, delegate
            {
                Color color = target.color;
                color.a = endValue;
                target.color = color;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(duration, delegate { target.alpha = endValue; });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(duration, delegate { target.fillAmount = endValue; });
        }
    }
}
