/*
 * Shows one starter-pack item: setting type activates only the child of contentContainer whose
 * GameObject name equals the value, and amount writes the amount label.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class StarterPackItemView : MonoBehaviour
    {
        public TextMeshProUGUI amountText;
        public Transform contentContainer;

        public string type
        {
            set
            {
                foreach (Transform it in contentContainer)
                {
                    // A name with no matching child leaves every child hidden.
                    it.gameObject.SetActive(it.gameObject.name == value);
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
    }
}
