/*
 * Shows title, description, info, a currency amount, and free currency and free ship texts, with a
 * close event.
 */
namespace Alsanor.Futurama
{
    using System;

    public interface IFacebookLoginPopupView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;

        string titleText { set; }
        string desciptionText { set; }
        string infoText { set; }
        string currencyAmountText { set; }
        string currencyFreeText { set; }
        string shipFreeText { set; }
    }
}
