/*
 * Activates the child of contentContainer named after the offer id and deactivates the others;
 * when no child matches, defaultPanel is switched on instead.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class OfferPanelView : MonoBehaviour
    {
        public string type
        {
            set
            {
                bool activated = false;
                foreach (Transform child in contentContainer)
                {
                    child.gameObject.SetActive(child.gameObject.name == value);
                    // The flag records whether any child's name matched, so that defaultPanel is
                    // only switched on when none did.
                    activated = activated || (child.gameObject.name == value);
                }

                if (!activated)
                {
                    defaultPanel.SetActive(true);
                }
            }
        }

        public Transform contentContainer;
        public GameObject defaultPanel;
    }
}
