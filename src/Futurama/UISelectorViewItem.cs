/*
 * One row of UISelectorView. Init sets its label, id, highlight and background color, and
 * OnSelected reports its id to the owning selector.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class UISelectorViewItem : MonoBehaviour
    {
        public TextMeshProUGUI label;
        public Image selectedImage;

        public Button button;
        public Color darkenBackgroundColor;
        public Color lightBackgroundColor;

        public UISelectorView selector { private get; set; }
        public int itemId { get; set; }

        public void Init(int newId, string labelText, bool selected, bool darkenBackground)
        {
            label.text = labelText;
            itemId = newId;
            selectedImage.gameObject.SetActive(selected);
            // Button colors are a struct copy, so it is edited and then assigned back for the
            // change to apply.
            var bc = button.colors;
            bc.normalColor = darkenBackground ? darkenBackgroundColor : lightBackgroundColor;
            button.colors = bc;
        }

        public void OnSelected()
        {
            // Relies on selector having been set, as RefreshView does before Init.
            selector.OnItemSelected(itemId);
        }
    }
}
