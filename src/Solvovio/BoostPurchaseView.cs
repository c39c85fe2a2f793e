/*
 * The boost purchase popup view. SetPackages builds one card per package, or reuses a fixed
 * single-package card when there is only one. Each card's onBuy is routed to OnPurchase, which
 * re-raises it as onPurchase with the card index. The type setter swaps in a large icon prefab
 * named after the boost type.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Core;

namespace Alsanor.Solvovio
{
    public interface IBoostPurchaseView : IWireableView
    {
        event Action onClose;
        event Action<int> onPurchase;
        string titleText { set; }
        string captionText { set; }
        BoostType type { set; }
        void SetPackages(BoostConfig.Package[] packages, string buyText, BoostType type);
    }
    
    public class BoostPurchaseView : WireableView, IBoostPurchaseView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public GameObject packagePrefab;
        public GameObject packageContainer;

        public GameObject iconContainer;

        public GameObject multipePackagesPanel;

        public BuyBoostPackageView singlePackageView;

        /// <summary>
        /// The backing delegates start as no-ops, so OnClose and OnPurchase are harmless with no
        /// subscribers; the custom event accessors add to and remove from them.
        /// </summary>
        Action _onClose = () => {};
        Action<int> _onPurchase = (int index) => {};


        public event Action onClose
        {
            add => _onClose += value;
            remove => _onClose -= value;
        }
        public event Action<int> onPurchase
        {
            add => _onPurchase += value; 
            remove => _onPurchase -= value;
        }

        public string titleText
        {
            set => title.text = value;
        }

        public string captionText
        {
            set => caption.text = value;
        }

        public void SetPackages(BoostConfig.Package[] packages, string buyText, BoostType type)
        {
            // Clears the cards left by any previous call; Unity removes them at the end of the
            // frame.
            foreach (Transform child in packageContainer.transform)
            {
                Destroy(child.gameObject);
            }

            for (int i = 0; i < packages.Length; i++)
            {
                var package = packages[i];
                
                BuyBoostPackageView packageView;
                
                // For example, 3 packages create 3 prefab cards with indexes 0 to 2. A single
                // package reuses singlePackageView. Zero packages skip the loop and leave both
                // panels hidden.
                if (packages.Length > 1)
                {
                    var packageObject = ViewUtilitites.CreateChildObjectFromPrefab(packagePrefab, packageContainer);
                    packageView = packageObject.GetComponent<BuyBoostPackageView>();
                }
                else
                {
                    packageView = singlePackageView;
                }
     
                packageView.index = i;
                packageView.buy = buyText;
                // An amount of 5 is shown as "5x".
                packageView.amout = $"{package.amount}x";
                packageView.discount = package.discount;
                packageView.price = package.price.ToString();
                packageView.type = type;
                // Removing before adding keeps the reused singlePackageView from collecting
                // duplicate handlers across repeated calls.
                packageView.onBuy -= OnPurchase;
                packageView.onBuy += OnPurchase;
            }
            
            // Exactly one presentation is shown for one package or for more than one.
            singlePackageView.gameObject.SetActive(packages.Length == 1);
            multipePackagesPanel.SetActive(packages.Length > 1);
        }

        public void OnClose()
        {
            _onClose();
        }

        public void OnPurchase(int index)
        {
            _onPurchase(index);
        }

        public BoostType type {
            set
            {
                // The same replace-the-icon logic as in the gift view: old children are destroyed,
                // then the prefab for the type's name is loaded.
                foreach (Transform child in iconContainer.transform)
                {
                    Destroy(child.gameObject);
                }
                
                var path = $"Prefabs/UI/Boosts/LargeIcons/{value}"; 
                ViewUtilitites.CreateChildObjectFromPrefab(path, iconContainer);
            }
        }
    }
}
