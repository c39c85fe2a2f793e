// Stand-in for UnityEngine.UI.Selectable, Button, ColorBlock and Toggle (Unity UI): a button's onClick holds listeners that Invoke calls; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };

        // The graphic the selectable tints: the Image on the same object.
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private readonly ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
