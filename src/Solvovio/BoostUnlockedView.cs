using System;
using TMPro;
using UnityEngine;
using Alsanor.Core;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// The popup for a boost the current level unlocks: the gift popup's labels and boost icon,
    /// without an amount.
    /// </summary>
    public class BoostUnlockedView : WireableView, IBoostUnlockedView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI buttonTextLabel;

        public GameObject iconContainer;

        public event Action onContinue;

        public string title
        {
            set => titleLabel.text = value;
        }
        public string subtitle
        {
            set => subtitleLabel.text = value;
        }
        public string info
        {
            set => infoLabel.text = value;
        }
        public string buttonText
        {
            set => buttonTextLabel.text = value;
        }

        /// <summary>
        /// Replaces the icon with the prefab named after the boost type under
        /// Prefabs/UI/Boosts/LargeIcons.
        /// </summary>
        public BoostType type
        {
            set
            {
                foreach (Transform child in iconContainer.transform)
                {
                    Destroy(child.gameObject);
                }

                var path = $"Prefabs/UI/Boosts/LargeIcons/{value}";
                ViewUtilitites.CreateChildObjectFromPrefab(path, iconContainer);
            }
        }

        public void OnContinue()
        {
            onContinue();
        }
    }
}
