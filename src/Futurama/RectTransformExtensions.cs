using UnityEngine;

namespace Alsanor.Futurama
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Anchors the rect to its parent's corners with no offsets, so it fills the parent.
        /// </summary>
        public static void SetToStreched(this RectTransform rectTransform)
        {
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = new Vector2(1f, 1f);
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;
        }
    }
}
