/*
 * A passive offer screen driven by the mediator. Its write-only properties copy strings into
 * labels or toggle the discount and old-price panels. InitContent passes the package items to the
 * item row and the offer id to the panel selector. Each Show method sets two objects to opposite
 * states, so only one of the pair is active. The button handlers only raise events.
 */
using UnityEngine;
namespace Alsanor.Futurama
{
    public class OfferView : WireableView, IOfferView
    {
        #region UI

        public TMPro.TextMeshProUGUI title;
        public TMPro.TextMeshProUGUI caption;
        public TMPro.TextMeshProUGUI button;
        public TMPro.TextMeshProUGUI timer;
        public TMPro.TextMeshProUGUI errorMessage;
        public TMPro.TextMeshProUGUI retry;

        public TMPro.TextMeshProUGUI discountLabel;
        public TMPro.TextMeshProUGUI discountAmountLabel;
        public TMPro.TextMeshProUGUI oldPriceLabel;

        public OfferItemsView offerItemsView;
        public OfferPanelView offerPanelView;
        
        public GameObject standardPanel;
        public GameObject errorPanel;
        public GameObject discountPanel;
        public GameObject oldPricePanel;
        public GameObject retryButton;
        public GameObject loadingSpinner;
        #endregion UI

        /// <summary>
        /// The events start with empty delegates, so raising them with no subscribers does nothing,
        /// and removing every handler leaves that no-op in place.
        /// </summary>
        public event System.Action onPurchase = () => { };
        public event System.Action onQuit = () => { };
        public event System.Action onRetry = () => { };

        #region Properties

        public string titleText { set { title.text = value; } }

        public string captionText { set { caption.text = value; } }

        public string buttonText { set { button.text = value; } }

        public string timerText { set { timer.text = value; } }

        public string errorMessageText { set { errorMessage.text = value; } }

        public string retryText { set { retry.text = value; } }

        public string discountText { set { discountLabel.text = value; } }

        public string discountAmountText { set { discountAmountLabel.text = value; } }

        public string oldPriceText { set { oldPriceLabel.text = value; } }


        public bool showOldPrice { set { oldPricePanel.SetActive(value); } }
        public bool showDiscountBadge { set { discountPanel.SetActive(value); } }

        #endregion Properties

        public void InitContent(OfferPackageData package, string offerId)
        {
            offerItemsView.InitContent(package.items);
            offerPanelView.type = offerId;
        }

        public void ShowErrorMessage(bool showErrorMessage)
        {
            // The error panel and the standard panel are always set to opposite states.
            errorPanel.SetActive(showErrorMessage);
            standardPanel.SetActive(!showErrorMessage);
        }

        public void ShowRetryButton(bool showRetryButton)
        {
            retryButton.SetActive(showRetryButton);
            // The loading spinner is visible exactly when the retry button is hidden.
            loadingSpinner.SetActive(!showRetryButton);
        }

        /// <summary>
        /// The button handlers forward to the events that the mediator subscribes to in WireUp.
        /// </summary>
        public void OnPurchase()
        {
            onPurchase();
        }

        public void OnQuit()
        {
            onQuit();
        }

        public void OnRetry()
        {
            onRetry();
        }
    }
}
