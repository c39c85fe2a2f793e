/*
 * Sets up the companion button: it enables input and effects, switches three sprites between
 * normal and event variants, greys the images and shows or hides the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
    public class CompanionButtonView : MonoBehaviour
    {
        private const float MAX_BLINK_SPEED = 3f;
        private const float MAX_BLINK_SECONDS = 10f;

        public Button activateButton;

        public GameObject effectContainer;

        public Image buttonImage;
        public Image buttonImageDisabled;
        public Image buttonImagePressed;

        public Sprite buttonSprite;
        public Sprite buttonSpriteEvent;

        public Sprite buttonInactiveSprite;
        public Sprite buttonInactiveSpriteEvent;

        public Sprite buttonPressedSprite;
        public Sprite buttonPressedSpriteEvent;

        public Material greyMaterial;

        public void ActivateButton(bool activate)
        {
            // Toggles the Button component itself, so while false it receives no clicks, and the
            // effect container is hidden with it.
            activateButton.enabled = activate;
            effectContainer.SetActive(activate);
        }

        public void SetEventActive(bool eventActive)
        {
            // When true, each of the three image states takes its event sprite; calling with false
            // restores the standard ones.
            buttonImage.sprite = eventActive ? buttonSpriteEvent : buttonSprite;
            buttonImageDisabled.sprite = eventActive ? buttonInactiveSpriteEvent : buttonInactiveSprite;
            buttonImagePressed.sprite = eventActive ? buttonPressedSpriteEvent : buttonPressedSprite;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void ToggleEnabledState(bool e)
        {
            // Greying affects only the normal and disabled images, and the pressed image keeps its
            // material; passing true clears the material to null, which drops any material
            // assigned in the inspector.
            if (e) {
                buttonImage.material = null;
                buttonImageDisabled.material = null;
            }
            else {
                buttonImage.material = greyMaterial;
                buttonImageDisabled.material = greyMaterial;           
            }
        }
    }
}
