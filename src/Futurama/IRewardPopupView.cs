/*
 * Reward popup that takes title, description, currency amount and button texts and raises onClose.
 */
using Alsanor.Futurama.UI;
using System;

namespace Alsanor.Futurama
{
    public interface IRewardPopupView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;

        string titleText { set; }
        string desciptionText { set; }
        string currencyAmountText { set; }
        string buttonText { set; }
    }
}
