// Stand-in for the Unity UI helper components (Unity UI): LayoutElement, ScrollRect, RectMask2D, Outline, GraphicRaycaster and CanvasScaler store their settings; nothing is laid out, masked or raycast.

namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        public float minHeight { get; set; } = -1f;

        public float preferredHeight { get; set; } = -1f;
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 normalizedPosition { get; set; }
    }

    public class RectMask2D : MonoBehaviour
    {
    }

    public class Outline : MonoBehaviour
    {
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }

    public class CanvasScaler : MonoBehaviour
    {
    }
}
