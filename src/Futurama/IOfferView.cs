/*
 * Offer purchase view: many set-only texts, flags for the old price and the discount badge,
 * InitContent with a package and an offer id, and toggles for the error message and the retry
 * button; it raises purchase, quit and retry.
 */
using System;
using UnityEngine;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IOfferView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onPurchase;
        event Action onQuit;
        event Action onRetry;

        string titleText { set; }
        string captionText { set; }
        string buttonText { set; }
        string timerText { set; }
        string discountAmountText { set; }
        string discountText { set; }
        string errorMessageText { set; }
        string retryText { set; }
        string oldPriceText { set; }
        bool showOldPrice { set; }
        bool showDiscountBadge { set; }

        void InitContent(OfferPackageData package, string offerId);
        /// <summary>
        /// ShowErrorMessage and ShowRetryButton are separate calls, so the caller sets the error
        /// message and the retry button independently.
        /// </summary>
        void ShowErrorMessage(bool showErrorMessage);
        void ShowRetryButton(bool showRetryButton);
    }
}
