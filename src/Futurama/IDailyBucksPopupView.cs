/*
 * Shows a daily bucks offer with a title, three description lines, badge and price texts, and
 * close and buy events.
 */
namespace Alsanor.Futurama
{
    using System;

    public interface IDailyBucksPopupView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;
        event Action onBuy;

        string titleText { set; }
        string description1Text { set; }
        string description2Text { set; }
        string description3Text { set; }
        string badgeText 		{ set; }
        string priceText 		{ set; }
    }
}
