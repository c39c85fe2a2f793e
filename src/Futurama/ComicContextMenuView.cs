/*
 * Pause-menu view. It sets its four labels through write-only text properties, plays "IN" when
 * enabled, and turns each button press into an "OUT" animation whose completion callback is the
 * matching event.
 */
using System;
using TMPro;

namespace Alsanor.Futurama
{
    public class ComicContextMenuView : BannerView, IComicContextMenuView
    {
        public TextMeshProUGUI resumeLabel;
        public TextMeshProUGUI shareLabel;
        public TextMeshProUGUI replayLabel;
        public TextMeshProUGUI quitLabel;
        
        /// <summary>
        /// The events start as empty delegates so they can be raised or handed on without a null
        /// check.
        /// </summary>
        public event Action onResume = () => {};
        public event Action onShare = () => {};
        public event Action onReplay = () => {};
        public event Action onQuit = () => {};

        public string resumeText { set { resumeLabel.text = value; } }
        public string shareText { set { shareLabel.text = value; } }
        public string replayText { set { replayLabel.text = value; } }
        public string quitText { set { quitLabel.text = value; } }

        private void OnEnable()
        {
            TriggerAnimation("IN", 0f, null);
        }

        public void OnResume()
        {
            // The delegate is read at the moment of the press, so handlers subscribed while the
            // animation runs are not called when it ends.
            Action animationCallback = onResume;
            TriggerAnimation("OUT", 0f, animationCallback);
        }

        public void OnShare()
        {
            Action animationCallback = onShare;
            TriggerAnimation("OUT", 0f, animationCallback);
        }

        public void OnReplay()
        {
            Action animationCallback = onReplay;
            TriggerAnimation("OUT", 0f, animationCallback);
        }

        public void OnQuit()
        {
            Action animationCallback = onQuit;
            TriggerAnimation("OUT", 0f, animationCallback);
        }
    }
}
