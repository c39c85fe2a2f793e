/*
 * A popup view that shows gift texts and one large boost icon. The text setters write to labels.
 * The type setter replaces the icon by instantiating a prefab whose resource path ends in the enum
 * name. OnContinue is the button hook that raises onContinue.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Core;

namespace Alsanor.Solvovio
{
    public interface IBoostGiftView : IWireableView
    {
        event Action onContinue;
        string title { set; }
        string subtitle { set; }
        string info { set; }
        string buttonText { set; }
        string amount { set; }
        BoostType type { set; }
    }
    
    public class BoostGiftView : WireableView, IBoostGiftView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI buttonTextLabel;
        public TextMeshProUGUI amountLabel;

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
        
        public string amount
        {
            set => amountLabel.text = value;
        }
        
        public BoostType type
        {
            // Existing icon children are destroyed first, so repeated assignments leave only the
            // newest icon. Unity defers Destroy, so the old children remain until the end of the
            // frame.
            set
            {
                foreach (Transform child in iconContainer.transform)
                {
                    Destroy(child.gameObject);
                }
                
                // For example, TileClear resolves to "Prefabs/UI/Boosts/LargeIcons/TileClear".
                var path = $"Prefabs/UI/Boosts/LargeIcons/{value}"; 
                ViewUtilitites.CreateChildObjectFromPrefab(path, iconContainer);
            }
        }
        
        public void OnContinue()
        {
            // Invoked without a null check, so a subscriber must be attached.
            onContinue();
        }
    }
}
