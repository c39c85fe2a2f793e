/*
 * A card for one boost package. It shows the buy label, amount, discount badge and price, and
 * enables the icon whose configured type matches. OnBuy raises onBuy with the card's index.
 * IconForType pairs a boost type with its icon object for editing in the inspector.
 */
#pragma warning disable 649

using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// Serializable so the icons array can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class IconForType
    {
        public BoostType type;
        public GameObject icon;
    }
    
    public class BuyBoostPackageView : MonoBehaviour
    {
        public TextMeshProUGUI buyText;
        public TextMeshProUGUI amountText;
        public TextMeshProUGUI discountText;
        public GameObject discountBadge;
        public TextMeshProUGUI priceText;
        
        public IconForType[] icons;

        /// <summary>
        /// A no-op default lets OnBuy run safely without subscribers.
        /// </summary>
        Action<int> _onBuy = (int index) => {};


        public event Action<int> onBuy
        {
            add => _onBuy += value; 
            remove => _onBuy -= value;
        }

        public string buy { set => buyText.text = value; }
        public string amout { set => amountText.text = value; }
        public int discount { set
        {
            // A discount of 20 shows "20%" with the badge visible. A discount of 0 still writes
            // "0%" but hides the badge.
            discountText.text = $"{value}%";
            discountBadge.SetActive(value != 0);

            } 
        }
        public string price { set => priceText.text = value; }

        public BoostType type {
            set
            {
                // Each icon is shown only if its type matches. A type with no entry leaves every
                // icon hidden, and a null icon entry throws.
                foreach (var icon in icons)
                {
                    icon.icon.SetActive(icon.type == value);
                }
        } 
        }
        
        /// <summary>
        /// Set by BoostPurchaseView.SetPackages to the package's position in the config array.
        /// </summary>
        public int index { get; set; }

        public void OnBuy()
        {
            _onBuy(index);
        }
    }
}
