/*
 * View for the update screen: three write-only text setters and an onUpdate event raised by
 * OnUpdate, which UpdateMediator turns into a redirect.
 */
using System;

using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
    public class UpdateView : WireableView, IUpdateView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI updateLabel;
        public TextMeshProUGUI captionLabel;
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check.
        /// </summary>
        public event Action onUpdate = () => { };

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string updateText
        {
            set { updateLabel.text = value; }
        }

        public string captionText
        {
            set { captionLabel.text = value; }
        }

        public void OnUpdate()
        {
            onUpdate();
        }
    }
}
