/*
 * Passive view for the starter pack popup: each string or bool setter writes straight into its
 * label or badge. OnPurchase, OnQuit and OnRetry, called from the UI, raise the matching events
 * for the mediator. The events start with empty delegates, so raising one with no listener does
 * nothing. InitContent hands the item list to the offer items view.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class StarterPackView : WireableView, IStarterPackView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI button;
        public TextMeshProUGUI timer;
        public TextMeshProUGUI errorMessage;
        public TextMeshProUGUI retry;
        public TextMeshProUGUI discountLabel;
        public TextMeshProUGUI discountAmountLabel;
        public GameObject oldPriceBadge;
        public TextMeshProUGUI oldPriceLabel;
        public OfferItemsView itemsView; 
        public GameObject standardPanel;
        public GameObject errorPanel; 

        public event Action onPurchase = delegate { };
        public event Action onQuit = delegate { };
        public event Action onRetry = delegate { };

        public string titleText { set { title.text = value; } }
        public string captionText { set { caption.text = value; } }
        public string buttonText { set { button.text = value; } }
        public string timerText { set { timer.text = value; } }
        public string errorMessageText { set { errorMessage.text = value; } }
        public string retryText { set { retry.text = value; } }
        public string discountText { set { discountLabel.text = value; } }
        public string discountAmountText { set { discountAmountLabel.text = value; } }
        public string oldPriceText { set { oldPriceLabel.text = value; } }
        public bool showOldPrice { set { oldPriceBadge.SetActive(value); } } 

        public void InitContent(List<OfferPackageData.Item> items)
        {
            itemsView.InitContent(items);
        }

        public void ShowErrorMessage(bool showErrorMessage)
        {
            // The error and standard panels are exclusive: true shows only the error panel, and
            // false shows only the offer panel.
            errorPanel.SetActive(showErrorMessage);
            standardPanel.SetActive(!showErrorMessage);
        }

        public void OnPurchase()
        {
            onPurchase.Invoke();
        }

        public void OnQuit()
        {
            onQuit.Invoke();
        }

        public void OnRetry()
        {
            onRetry.Invoke();
        }
    }
}
