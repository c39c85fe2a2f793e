using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the tutorial's speech bubbles. TutorialUIView sets the text, the tap indicator and
    /// (for the instructor) the position, then calls Show; each bubble decides how it appears.
    /// </summary>
    public abstract class TutorialSpeechBubbleBase : MonoBehaviour
    {
        public string currentText { get; set; }

        public bool showIndicator { get; set; }

        /// <summary>
        /// In canvas units, relative to the bubble's parent.
        /// </summary>
        public Vector3 position
        {
            set { transform.localPosition = value; }
        }

        public abstract void Show();

        public abstract void Hide();
    }
}
