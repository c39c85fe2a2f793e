/*
 * Shows one offer item: setting type makes only the child of contentContainer whose name equals
 * the value active, and setting amount writes the amount label.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class OfferItemView : MonoBehaviour
    {
        public string type
        {
            set
            {
                foreach (Transform child in contentContainer)
                {
                    child.gameObject.SetActive(child.gameObject.name == value);
                }
            }
        }

        public string amount
        {
            set
            {
                amountText.text = value;
            }
        }

        public TMPro.TextMeshProUGUI amountText;
        public Transform contentContainer;
    }
}
