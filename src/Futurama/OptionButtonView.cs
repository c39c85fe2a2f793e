/*
 * Implements a two-state toggle row. Refresh sets the state and labels and may add a listener,
 * SetToggle slides the knob and shows the "on" background, and SwitchtToggle flips the state,
 * redraws, and notifies every listener.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using System;


    public class OptionButtonView : MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action<bool> onToggle = (a) => { };

        // Inspector variables
        public TextMeshProUGUI optionLabel;
        public TextMeshProUGUI leftLabel;
        public TextMeshProUGUI rightLabel;
        public int toggleX = 57;
        public Image toggle;
        public Image onBackground;

        // Local variables
        private bool _isOn;
        #endregion

        #region Protected Methods
        #endregion

        #region Public Methods

        public void Refresh(bool state, string option, string left, string right, Action<bool> toggle)
        {
            _isOn = state;
            optionLabel.text = option;
            leftLabel.text = left;
            rightLabel.text = right;
            if (toggle != null)
            {
                // Handlers pile up: each Refresh with a non-null handler adds another, so two
                // Refresh calls with the same handler make it fire twice per switch.
                onToggle += toggle;
            }
            SetToggle();
        }

        public void SwitchtToggle()
        {
            _isOn = !_isOn;
            SetToggle();
            onToggle(_isOn);
        }

        #endregion

        #region Private Methods

        void SetToggle()
        {
            // With toggleX at 57, on places the knob at x = 57 and off at x = -57; y and z keep
            // their values.
            float positionX = _isOn ? toggleX : -toggleX;
            Vector3 localPosition = toggle.transform.localPosition;
            localPosition.x = positionX;
            toggle.transform.localPosition = localPosition;
            onBackground.gameObject.SetActive(_isOn);
        }

        #endregion
    }
}
