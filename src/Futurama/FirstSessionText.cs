using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The message shown when the first session's tutorial ends: its text is set, then Play shows
    /// it and starts its animation.
    /// </summary>
    public class FirstSessionText : MonoBehaviour
    {
        public TextMeshProUGUI label;

        public string text
        {
            set { label.text = value; }
        }

        public void Play()
        {
            gameObject.SetActive(true);
            Animation animation = GetComponent<Animation>();
            if (animation != null)
            {
                animation.Play();
            }
        }
    }
}
