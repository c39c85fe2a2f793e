/*
 * One friend row in the friend-selection list, showing a name, portrait and checkmark. A click
 * sends the row's index to the IListSelectionTarget on eventTarget through Unity's ExecuteEvents,
 * and MFSScrollView.UpdateCell sets both the index and the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama {
    public class MFSFriendView : MonoBehaviour, IPointerClickHandler {

        public GameObject eventTarget;

        [SerializeField]
        TextMeshProUGUI _nameLabel;

        [SerializeField]
        Image _checkmarkSprite;

        [SerializeField]
        Image _portrait;

        [SerializeField]
        Sprite _fallbackPicture;

        public int index { get; set; }

        /// <summary>
        /// The selection state is the checkmark's enabled flag itself; no separate field is kept.
        /// </summary>
        public bool selected {
            get { return _checkmarkSprite.enabled; }
            set { _checkmarkSprite.enabled = value; }
        }

        /// <summary>
        /// A null sprite shows the fallback picture instead of leaving the image empty.
        /// </summary>
        public Sprite portrait {
            set {
                if (value != null) {
                    _portrait.sprite = value;
                } else {
                    _portrait.sprite = _fallbackPicture;
                }

			}
        }

        public string nameLabel {
            set {
                _nameLabel.text = value;
            }
        }

        public void Init(string name) {
            _nameLabel.text = name;
        }

        /// <summary>
        /// Event data is passed as null; the handler gets only the row index.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) {
            ExecuteEvents.Execute<IListSelectionTarget>(eventTarget, null, (x, y) => x.OnListItemSelected(index));
        }
    }
}
