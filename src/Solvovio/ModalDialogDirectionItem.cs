/*
 * One side panel of a modal dialog holding a character, a name, a speech bubble and an arrow. The
 * character is either a static sprite or an animated object parented under the spine container, in
 * which case the static image is disabled. Activate moves the animated character's renderer to a
 * dialog sorting layer with a masked-positive shader, and destruction switches the shader to the
 * masked-negative variant.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Solvovio
{
    public class ModalDialogDirectionItem : MonoBehaviour
    {
        public ModalView.ModalDirection direction;
        public TextMeshProUGUI speechbubbleText;
        public TextMeshProUGUI characterName;
        public Image characterImage;
        public Image arrow;
        public GameObject spineContainer;
        private GameObject spineCharacterGameObject;

        public void SetCharacterName(string characterNameTranslation)
        {
            characterName.text = characterNameTranslation;
        }

        public void SetCharacter(Sprite sprite)
        {
            characterImage.sprite = sprite;
        }

        public void SetCharacter(GameObject character)
        {
            characterImage.enabled = false;
            spineCharacterGameObject = character;
            // The name passed here is the current label text, so SetCharacterName should run
            // first.
            SetupAnimatedCharacter(spineCharacterGameObject, characterName.text);
        }

        private void SetupAnimatedCharacter(GameObject go, string characterName)
        {
            // The animated character is placed at the container's origin with unit scale, and its
            // children start inactive.
            go.transform.SetParent(spineContainer.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.SetChildrenActive(false);
        }

        public void Activate()
        {
            if (spineCharacterGameObject)
            {
                var rend = spineCharacterGameObject.GetComponent<Renderer>();
                
                if (rend)
                {
                    // Sorting order 50 on this layer puts the character above other sprites there
                    // with a lower order.
                    rend.sortingLayerName = "UI_Layer_Three";
                    rend.sortingOrder = 50;
                    // Changing sharedMaterial changes the shader for every renderer that shares
                    // this material.
                    rend.sharedMaterial.shader = Shader.Find("Sprites/Mask/Sprite-Masked-Positive");
                }
            }
            
        }

        public void SetSetSpeechbubbleTextText(string text)
        {
            speechbubbleText.text = text;
        }

        public void SetInactive()
        {
            arrow.enabled = false;
        }

        void OnDestroy()
        {
            if (spineCharacterGameObject)
            {
                var rend = spineCharacterGameObject.GetComponent<Renderer>();

                if (rend)
                {
                    // Sets the shared material to the masked-negative shader when the panel is
                    // destroyed.
                    rend.sharedMaterial.shader = Shader.Find("Sprites/Mask/Sprite-Masked-Negative");
                }
            }
        }

        void LateUpdate()
        {
            // Resizes the image to its sprite's native size every frame, so a swapped sprite is
            // never stretched.
            characterImage.SetNativeSize();
        }
    }
}
