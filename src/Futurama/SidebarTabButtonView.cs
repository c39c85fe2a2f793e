/*
 * Marks one sidebar tab as selected or not by swapping its background sprite, and shows or hides
 * the whole button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class SidebarTabButtonView : MonoBehaviour
    {
        public Image background;
        public Sprite selectedSprite;
        public Sprite unselectedSprite;

        public void SetSelected(bool isSelected)
        {           
            if (isSelected)
            {
                background.sprite = selectedSprite;
                // Moving it to the last sibling draws the selected tab above its siblings.
                transform.SetAsLastSibling();
            }
            else
            {
                background.sprite = unselectedSprite;
            }
        }

        public void SetVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
        }
    }
}
