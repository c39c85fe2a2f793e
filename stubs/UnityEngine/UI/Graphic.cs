// Stand-in for UnityEngine.UI.Graphic, VertexHelper, Image and Text (Unity UI): they store what is set on them and draw nothing.

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear()
        {
        }
    }

    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        public Material material { get; set; }

        // Nothing is drawn, so the mesh is never built.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public class Image : Graphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the RectTransform to the sprite's pixel size.
        public void SetNativeSize()
        {
            RectTransform rectTransform = transform as RectTransform;
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }
}
