/*
 * Shows one world on the meta map as a thumbnail background with a character portrait. It tints,
 * outlines and labels the entry by lock state, and plays IN and OUT animations on selection.
 * SetIndex loads the sprites and flags a native-size resize that LateUpdate runs one frame later.
 * SetLockState reads lockedText, comingSoonText and localizedNameText, so those must be set first.
 * A click asks the parent MetaMapView to select this world.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama {

    public class MetaMapCharacter : MonoBehaviour {
        public Image characterBackground;
        public Image character;
        public Image lockedIcon;
        public Image timeLockedIcon;

        public Material greyMaterial;
        public Material coloredMaterial;
        public Material filledMaterial;

        public GameObject buttonGO;
        public GameObject nameGO;

        public TextMeshProUGUI buttonLabel;
        public TextMeshProUGUI nameLabel;

        public GameObject buttonLockedGO;
        public GameObject nameLockedGO;

        public GameObject nameComingSoonGO;
        public GameObject buttonComingSoonGO;

        public TextMeshProUGUI buttonLockedLabel;
        public TextMeshProUGUI nameLockedLabel;

        public TextMeshProUGUI comingSoonLabel;
        public TextMeshProUGUI buttonComingSoonLabel;

        public Animator animator;

        /// <summary>
        /// Stored texts that SetLockState copies into the labels.
        /// </summary>
        public string lockedText { get; set; }
        public string comingSoonText { get; set; }
        public string localizedNameText { get; set; }

        public string localizedButtonLabel { set { buttonLabel.text = value; } }
        public string localizedName { set { nameLabel.text = value; } }

        public string localizedButtonLockedLabel { set { buttonLockedLabel.text = value; } }
        public string localizedNameLockedLabel { set { nameLockedLabel.text = value; } }

        public string localizedComingSoonLabel { set { comingSoonLabel.text = value; } }
        public string localizedButtonComingSoonLabel { set { buttonComingSoonLabel.text = value; } }

        private int _worldIndex;
        private bool _selected;
        private bool _setCharacterNativeSize;

        /// <summary>
        /// Relies on a MetaMapView higher up in the hierarchy.
        /// </summary>
        public void OnPointerClick() {
            GetComponentInParent<MetaMapView>().SelectWorld(_worldIndex);
        }

        /// <summary>
        /// The animator fires only on a real change and only while the object is active in the
        /// hierarchy. A change while inactive is still recorded, so it plays no animation later.
        /// </summary>
        public bool selected {
            set {
                if (value != _selected) {
                    _selected = value;

                    if (gameObject.activeInHierarchy) {
                        if (_selected) {
                            animator.SetTrigger("IN");
                        } else {
                            animator.SetTrigger("OUT");
                        }
                    }
                }
            }
        }
            
        /// <summary>
        /// The thumbnail is loaded from Resources under Graphics/WorldThumbnails by world name, and
        /// the character sprite comes from the path PrefabAssetPath builds for its name.
        /// </summary>
        public void SetIndex(int index, string world_name, string character_name) {
            _worldIndex = index;

            var worldThumb = Resources.Load<Sprite>(string.Format("Graphics/WorldThumbnails/{0}", world_name));
            characterBackground.sprite = worldThumb;

            var spritePath = PrefabAssetPath.CharacterSpriteAssetPath(character_name);
            var charSprite = Resources.Load<Sprite>(spritePath);

            character.sprite = charSprite;

            //this needs to be done with a slight delay, since resizing when being setup causes a weird jump in size
            _setCharacterNativeSize = true;
        }

        void LateUpdate() {
            if (_setCharacterNativeSize) {
                _setCharacterNativeSize = false;
                character.SetNativeSize();
            }
        }

        /// <summary>
        /// Any lock greys the background, fills the character in near-black with an outline, and
        /// hides the normal name. The padlock icon and labels show only for Locked. LockedDate and
        /// ComingSoon show the clock icon and the coming-soon labels instead.
        /// </summary>
        public void SetLockState(MetaMapMediator.WorldInfo info) {
            bool hasLock = info.HasAnyLock();
            bool isTimeLocked = info.status == MetaMapMediator.WorldStatus.LockedDate || info.status == MetaMapMediator.WorldStatus.ComingSoon;

            characterBackground.material = hasLock ? greyMaterial : coloredMaterial;
            character.material = hasLock ? filledMaterial : coloredMaterial;
            character.GetComponent<Outline>().enabled = hasLock;
            character.color = hasLock ? new Color(0.1f, 0.1f, 0.1f) : Color.white;

            lockedIcon.gameObject.SetActive(info.status == MetaMapMediator.WorldStatus.Locked);
            timeLockedIcon.gameObject.SetActive(isTimeLocked);

            // One localized name feeds the normal, locked and coming-soon name labels, and the
            // state flags below choose which of them is visible.
            localizedName = localizedNameText;
            localizedNameLockedLabel = localizedNameText;
            localizedComingSoonLabel = localizedNameText;
            localizedButtonComingSoonLabel = comingSoonText;

            localizedButtonLockedLabel = lockedText;

            nameComingSoonGO.SetActive(isTimeLocked);
            buttonComingSoonGO.SetActive(isTimeLocked);

            nameLockedGO.SetActive(info.status == MetaMapMediator.WorldStatus.Locked);
            buttonLockedGO.SetActive(info.status == MetaMapMediator.WorldStatus.Locked);

            // The normal name shows only when there is no lock of any kind; buttonGO is not
            // switched here.
            nameGO.SetActive(!hasLock && !isTimeLocked);
        }
    }
}
